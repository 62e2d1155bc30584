// Build step of IKLib: compiles XSLT stylesheets into classes of one assembly, as the SDK's xsltc does, so that the
// library loads them with XslCompiledTransform.Load(Type).
// Usage: XsltCompiler <output.dll> <namespace> <stylesheet.xslt>...  (each class is named after its stylesheet file)
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Xml;
using System.Xml.Xsl;

namespace XsltCompiler
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var output = Path.GetFullPath(args[0]);
            Directory.CreateDirectory(Path.GetDirectoryName(output));
            var name = new AssemblyName(Path.GetFileNameWithoutExtension(output));
            var assembly = AppDomain.CurrentDomain.DefineDynamicAssembly(name, AssemblyBuilderAccess.Save, Path.GetDirectoryName(output));
            var module = assembly.DefineDynamicModule(name.Name, Path.GetFileName(output));
            foreach (var stylesheet in args.Skip(2))
            {
                var type = module.DefineType(args[1] + "." + Path.GetFileNameWithoutExtension(stylesheet),
                    TypeAttributes.Public | TypeAttributes.Abstract | TypeAttributes.Sealed | TypeAttributes.BeforeFieldInit);
                using (var reader = XmlReader.Create(Path.GetFullPath(stylesheet)))
                {
                    var errors = XslCompiledTransform.CompileToType(reader, XsltSettings.Default, new XmlUrlResolver(), false, type, null);
                    if (errors.HasErrors)
                    {
                        foreach (var error in errors)
                        {
                            Console.Error.WriteLine(error);
                        }
                        return 1;
                    }
                }
                type.CreateType();
            }
            assembly.Save(Path.GetFileName(output));
            return 0;
        }
    }
}
