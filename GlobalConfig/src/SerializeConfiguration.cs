/*
 * Keeps one process-wide Configuration instance and writes it to, or reads it from, a binary file.
 * By default the file sits beside the executable, with the assembly name and a .dat extension. Any
 * exception during saving or loading is swallowed. A failed load leaves the in-memory settings
 * unchanged, and a nested binder limits which types the deserializer may create.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

namespace GlobalConfig
{
	public sealed class SerializeConfiguration
	{
        /// <summary>
        /// Starts with defaults, so Settings is never null even if LoadSettings is never called or
        /// fails.
        /// </summary>
        static Configuration settings = new Configuration();

        SerializeConfiguration()
		{
		}

        public static Configuration Settings
        {
            get { return settings; }
        }
        
        private static string GetConfigFilePath()
        {
            return Path.GetDirectoryName(Application.ExecutablePath) + "\\" +
                   Assembly.GetCallingAssembly().GetName().Name + ".dat";
        }

        public static void SaveSettings(string filePath)
        {
            Stream f = null;            
            try
            {                
                FileInfo fi = new FileInfo(filePath);
                f = fi.OpenWrite();                
                // OpenWrite does not truncate an existing file, so the length is reset to zero.
                // Otherwise a shorter payload would leave old bytes at the end.
                f.SetLength(0);                
                BinaryFormatter b = new BinaryFormatter();
                b.Serialize(f, settings);             
            }
            catch (Exception) { }
            finally
            {                
                if(f != null) f.Close();
            }
        }

        public static void SaveSettings()
        {
            SaveSettings(GetConfigFilePath());
        }

        public static void LoadSettings(string filePath)
        {
            Stream f = null;           
            try
            {                
                FileInfo fi = new FileInfo(filePath);
                f = fi.OpenRead();                
                BinaryFormatter b = new BinaryFormatter();
                // The binder checks each type before it is created. A file naming any other type
                // throws here, and the old settings stay in place.
                b.Binder = new SettingsBinder();
                settings = (Configuration)b.Deserialize(f);                
            }
            catch (Exception) { }
            finally
            {                
                if(f != null) f.Close();
            }
        }

        public static void LoadSettings()
        {
            LoadSettings(GetConfigFilePath());
        }

        // Only lets the types a settings file is made of be read back.
        private sealed class SettingsBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = Type.GetType(typeName + ", " + assemblyName, false);
                if (type == null || !IsAllowed(type))
                    throw new SerializationException("Type not allowed in settings: " + typeName);
                return type;
            }

            private static bool IsAllowed(Type type)
            {
                // Arrays are judged by their element type, so string[] passes and every other
                // array is checked the same way.
                if (type.IsArray) return IsAllowed(type.GetElementType());
                if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) ||
                    type == typeof(DateTime) || type == typeof(object)) return true;
                return type == typeof(Configuration) || type == typeof(ArrayList) || type == typeof(Font);
            }
        }
    }
}
