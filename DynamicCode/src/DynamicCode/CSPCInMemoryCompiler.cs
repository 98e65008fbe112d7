/*
 * Compiles C# source text into an in-memory assembly through CodeDOM, with compiler options taken
 * from the GlobalConfig settings. It remembers the last source that compiled successfully, so
 * calls with identical text reuse the stored results instead of rebuilding. InMemoryCompiler keeps
 * one CompilerResults that Compile, GetTypes and SyntaxErrorsExist fill and every query reads, and
 * ForceCompile clears the remembered source so the next call rebuilds. CSPCInMemoryCompiler
 * reflects over that assembly to list methods as ProgrammableButtonInfo and to collect the
 * assembly's TabAttribute texts in sorted order.
 */
using System;
using System.CodeDom.Compiler;
using System.Reflection;
using System.IO;
using System.Windows.Forms;
using System.Collections;
using CSPCUtil;

namespace DynamicCode
{
    public class InMemoryCompiler
    {
        /// <summary>
        /// The results of the compile operation
        /// </summary>
        protected CompilerResults compilerResults;

        // Have we already compiled? 
        string compiledSourceCode;
        /// <summary>
        /// Null until a compile succeeds; it is reset at the start of every new compile, so a
        /// failed compile leaves it null and the same text is compiled again on the next call.
        /// </summary>
        public string CompiledSourceCode
        {
            get
            {
                return compiledSourceCode;
            }
        }

        /// <summary>
        /// Returns the name of the dynamic assembly, otherwise an empty string
        /// </summary>
        public string AssemblyName
        {
            get
            {
                string Name = "";
                try
                {
                    // Reading CompiledAssembly loads the assembly, which can throw
                    // FileNotFoundException; the name then falls back to empty.
                    if ((compilerResults != null) && (compilerResults.CompiledAssembly != null))
                    {
                        Name = compilerResults.CompiledAssembly.GetName().Name;
                    }
                }
                catch (FileNotFoundException)
                {
                    Name = "";
                }

                return Name;
            }
        }

        /// <summary>
        /// Ctor
        /// </summary>
        public InMemoryCompiler()
        {
        }

        public void ForceCompile()
        {
            // Only the remembered source is cleared; compilerResults keeps the previous compile,
            // so ErrorsExist and GetTabText still report it until the next Compile.
            compiledSourceCode = null;
        }

        /// <summary>
        /// Create the parameters for use by the compiler
        /// </summary>
        private CompilerParameters CreateCompilerParameters(string[] assemblyPaths)
        {
            // The paths become the referenced assemblies that the compiled source may use.
            CompilerParameters cp = new CompilerParameters(assemblyPaths);

            // Generate an in-memory assembly, don't save it to disk
            cp.GenerateExecutable = false;
            cp.GenerateInMemory = true;

            // Set whether to include debug information
            cp.IncludeDebugInformation = GlobalConfig.SerializeConfiguration.Settings.allowDebuggingFeatures;

            if (GlobalConfig.SerializeConfiguration.Settings.allowDebuggingFeatures) {
                // Each option is appended with spaces on both sides, so the options stay separated
                // whichever combination is switched on.
                cp.CompilerOptions += " /D:DEBUG ";
            }

            if (GlobalConfig.SerializeConfiguration.Settings.allowTracingFeatures) {
                cp.CompilerOptions += " /D:TRACE ";
            }

            if (GlobalConfig.SerializeConfiguration.Settings.allowUnsafeKeyword) {
                cp.CompilerOptions += " /unsafe ";
            }

            if (GlobalConfig.SerializeConfiguration.Settings.checkForOverflow) {
                cp.CompilerOptions += " /checked ";
            }

            if (GlobalConfig.SerializeConfiguration.Settings.optimize) {
                cp.CompilerOptions += " /optimize+ ";
            }

            if (GlobalConfig.SerializeConfiguration.Settings.treatWarningsAsErrors) {
                cp.TreatWarningsAsErrors = true;
            }

            // The configured level is passed through unchanged.
            cp.WarningLevel = GlobalConfig.SerializeConfiguration.Settings.warningLevel;

            return cp;
        }

        public bool Compile(string sourceCode, out CompilerError compilerError)
        {
            bool bSuccess = true;
            compilerError = null;
            // Compared by value: identical text returns true at once with compilerError null and
            // compilerResults untouched.
            if (sourceCode != compiledSourceCode)
            {
                // If we have not already compiled into this assembly...
                CodeDomProvider cpp = new Microsoft.CSharp.CSharpCodeProvider();
                ICodeCompiler icc = cpp.CreateCompiler();
                CompilerParameters cp = CreateCompilerParameters(GlobalConfig.SerializeConfiguration.Settings.assemblies);
                // Cleared before compiling so that an error or an exception cannot leave a stale
                // match for the new text.
                compiledSourceCode = null;
                try
                {
                    compilerResults = icc.CompileAssemblyFromSource(cp, sourceCode);
                    // Errors includes warnings, which fail the compile only as errors (warnings as
                    // errors). Only the first error is reported.
                    if (compilerResults.Errors.HasErrors)
                    {
                        foreach (CompilerError error in compilerResults.Errors)
                        {
                            // Keeps the first entry not flagged as a warning; later errors are
                            // skipped.
                            if (compilerError == null && !error.IsWarning)
                                compilerError = error;
                        }
                        bSuccess = false;
                    }
                    else
                    {
                        compiledSourceCode = sourceCode;
                    }
                }
                catch (Exception)
                {
                    // When the compiler throws, compilerResults still holds the previous compile's
                    // results and compilerError stays null.
                    MessageBox.Show("Cannot compile source code",
                        System.Windows.Forms.Application.ProductName, MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    bSuccess = false;
                }
            }

            return bSuccess;
        }

        public Type[] GetTypes(string sourceCode, bool exportedOnly)
        {
            Type[] t = null;

            // first, force recompile if the compiled assembly is null or if the source code has changed
            if ((compilerResults == null) || (compiledSourceCode != sourceCode))
            {
                // Compile our new source... recreating our assembly
                CompilerError ce;
                // If the compile fails, t stays null, so callers get null rather than an empty
                // array.
                if (Compile(sourceCode, out ce))
                {
                    // Compiled successfully... get exported types
                    if (exportedOnly)
                    {
                        // Exported types are those visible outside the assembly; GetTypes below
                        // also returns non-public ones.
                        t = compilerResults.CompiledAssembly.GetExportedTypes();
                    }
                    else
                    {
                        t = compilerResults.CompiledAssembly.GetTypes();
                    }
                }
            }
            else
            {
                // The source matches the last successful compile, so the stored assembly is read
                // without rebuilding.
                if (exportedOnly)
                {
                    t = compilerResults.CompiledAssembly.GetExportedTypes();
                }
                else
                {
                    t = compilerResults.CompiledAssembly.GetTypes();
                }
            }

            return t;
        }

        /// <summary>
        /// Returns true if syntax errors are detected during the compile operation.
        /// </summary>
        public bool ErrorsExist()
        {
            // Reflects the last compile that produced results; a Compile call skipped for
            // identical text leaves this unchanged.
            return ((compilerResults != null) &&
                (compilerResults.Errors != null) &&
                compilerResults.Errors.HasErrors);
        }

        public bool SyntaxErrorsExist(string code, out CompilerError compilerError)
        {
            bool Errors = false;
            Cursor.Current = Cursors.WaitCursor;
            compilerError = null;

            // Because Compile skips identical source, checking code that already compiled returns
            // false without rebuilding.
            Errors = !Compile(code, out compilerError);

            Cursor.Current = Cursors.Arrow;

            return Errors;
        }
    }

    public class CSPCInMemoryCompiler : InMemoryCompiler
    {
        /// <summary>
        /// DeclaredOnly limits each type to the methods it declares itself, leaving out inherited
        /// ones such as those of object.
        /// </summary>
        const BindingFlags publicBindingflags = BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;

        public CSPCInMemoryCompiler() : base()
        {
        }

        /// <summary>
        /// Compile failures are ignored here. After a failed compile, compilerResults may be null
        /// or CompiledAssembly may load nothing or throw; these yield an empty list.
        /// </summary>
        private ProgrammableButtonInfo[] GetMethods(string sourceCode, BindingFlags flags, bool getAllMethods)
        {
            ArrayList list = new ArrayList();
            if ((compilerResults == null) || (CompiledSourceCode != sourceCode))
            {
                CompilerError ce;
                // The result is ignored; whatever compilerResults holds afterwards is scanned.
                Compile(sourceCode, out ce);
            }

            try
            {
                if (compilerResults != null && compilerResults.CompiledAssembly != null)
                {
                    Type[] types = compilerResults.CompiledAssembly.GetTypes();
                    foreach (Type t in types)
                    {
                        // In the public mode only public top-level or nested-public types are
                        // scanned; with getAllMethods every type is.
                        if (getAllMethods || t.IsPublic || t.IsNestedPublic)
                        {
                            MethodInfo[] mis = t.GetMethods(flags);
                            foreach (MethodInfo mi in mis)
                            {
                                ButtonAttribute[] bas = (ButtonAttribute[])mi.GetCustomAttributes(typeof(ButtonAttribute), false);
                                // In the public mode a method is listed only with exactly one
                                // ButtonAttribute; in the all mode every method is listed, and any
                                // without exactly one gets a null attribute.
                                if (getAllMethods || bas.Length == 1)
                                {
                                    ProgrammableButtonInfo pbi = null;
                                    if (bas.Length == 1)
                                    {
                                        pbi = new ProgrammableButtonInfo(mi, bas[0]);
                                    }
                                    else
                                    {
                                        pbi = new ProgrammableButtonInfo(mi, null);
                                    }
                                    list.Add(pbi);
                                }
                            }
                        }
                    }
                }
            }
            catch (FileNotFoundException)
            {
            }

            // Returns a typed array, empty when nothing qualified.
            return (ProgrammableButtonInfo[])list.ToArray(typeof(ProgrammableButtonInfo));
        }

        public ProgrammableButtonInfo[] GetPublicMethods(string sourceCode)
        {
            // Public and static or instance methods, each carrying a single ButtonAttribute, from
            // public types.
            return GetMethods(sourceCode, publicBindingflags, false);
        }

        public ProgrammableButtonInfo[] GetAllMethods(string sourceCode)
        {
            // Adding NonPublic lists private and protected methods too, from every type, with or
            // without the attribute.
            return GetMethods(sourceCode, BindingFlags.NonPublic | publicBindingflags, true);
        }

        public string[] GetTabText(string sourceCode)
        {
            ArrayList list = new ArrayList();
            // Nothing is compiled here; the tabs come from whatever assembly the last compile
            // produced, and none yields an empty array.
            if (compilerResults != null && compilerResults.CompiledAssembly != null)
            {
                TabAttribute[] tabs = (TabAttribute[])compilerResults.CompiledAssembly.GetCustomAttributes(typeof(TabAttribute), false);
                foreach (TabAttribute tab in tabs)
                {
                    list.Add(tab);
                }
            }

            // Ordering relies on TabAttribute's own comparison, so the tabs are sorted before
            // their texts are taken.
            list.Sort();

            ArrayList TabTextArray = new ArrayList(list.Count);
            foreach (TabAttribute tab in list)
            {
                TabTextArray.Add(tab.Text);
            }

            return (string[])TabTextArray.ToArray(typeof(string));
        }
    }
}
