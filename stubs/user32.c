/*
 * Stand-in for Windows' user32.dll on Linux: the three functions the program calls,
 * written over Xlib. Mono loads it as libuser32.so from beside the executable.
 * With no X display every function returns 0.
 */
#include <X11/Xlib.h>
#include <X11/XKBlib.h>
#include <X11/keysym.h>

#define VK_CAPITAL 0x14
#define VK_ESCAPE 0x1B
#define VK_NUMLOCK 0x90

static Display *display;

static Display *GetDisplay(void)
{
	if (display == NULL)
		display = XOpenDisplay(NULL);
	return display;
}

static KeySym KeySymOf(int vk)
{
	switch (vk) {
	case VK_CAPITAL: return XK_Caps_Lock;
	case VK_ESCAPE: return XK_Escape;
	case VK_NUMLOCK: return XK_Num_Lock;
	default: return NoSymbol;
	}
}

/* 0x8000 while the key is held down. */
static short KeyDown(Display *d, int vk)
{
	char keys[32];
	KeySym sym = KeySymOf(vk);
	KeyCode code = (sym == NoSymbol) ? 0 : XKeysymToKeycode(d, sym);
	if (code == 0)
		return 0;
	XQueryKeymap(d, keys);
	return (keys[code / 8] & (1 << (code % 8))) ? (short)0x8000 : 0;
}

/* The low bit is the toggle state of a lock key; the high bit is set while the key is down. */
short GetKeyState(int vk)
{
	Display *d = GetDisplay();
	Bool on = False;
	if (d == NULL)
		return 0;
	if (vk == VK_CAPITAL)
		XkbGetNamedIndicator(d, XInternAtom(d, "Caps Lock", False), NULL, &on, NULL, NULL);
	else if (vk == VK_NUMLOCK)
		XkbGetNamedIndicator(d, XInternAtom(d, "Num Lock", False), NULL, &on, NULL, NULL);
	return KeyDown(d, vk) | (on ? 1 : 0);
}

short GetAsyncKeyState(int vk)
{
	Display *d = GetDisplay();
	return (d == NULL) ? 0 : KeyDown(d, vk);
}

int MessageBeep(unsigned int type)
{
	Display *d = GetDisplay();
	if (d == NULL)
		return 0;
	XBell(d, 0);
	XFlush(d);
	return 1;
}
