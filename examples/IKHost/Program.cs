// An example COM host: it creates one of the library's COM classes by name, as a late-bound COM client does, and
// calls its methods by name with arguments given as text.
//   IKHost <Recepti|Napotnice|Interakcije> [Method arg...]
// Without a method it runs each line of standard input ("Method arg...") on the same object. Overloads are called
// as COM names them (Method_2 for the second). An argument "@file"
// stands for that file's text; "a,b,c" fills an array parameter; enums, bools, ints and dates are converted.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

namespace IKHost
{
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            // Under Mono: a signature's external references (uuid:, the stylesheet URL) resolve as on .NET Framework, and the
            // smart card's key and PinManager's pipe work as there (stubs/MonoXmlDsig, stubs/MonoCard).
            MonoXmlDsig.ExternalReferences.Install();
            MonoCard.CardPaths.Install();
            var type = Type.GetType("TALRITIX.eHealth.IK." + args[0] + ", IKLib", true);
            var instance = Activator.CreateInstance(type);
            if (args.Length > 1)
            {
                return Call(instance, args.Skip(1).ToArray()) ? 0 : 1;
            }
            var ok = true;
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                var words = Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Cast<Match>()
                    .Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value).ToArray();
                if (words.Length > 0 && !words[0].StartsWith("#"))
                {
                    ok &= Call(instance, words);
                }
            }
            return ok ? 0 : 1;
        }

        private static bool Call(object instance, string[] words)
        {
            var texts = words.Skip(1).Select(w => w.StartsWith("@") ? File.ReadAllText(w.Substring(1)) : w).ToArray();
            // Overloads are named as COM names them: Method, Method_2, Method_3…
            var name = Regex.Match(words[0], "^(.+?)(?:_([0-9]+))?$");
            var method = instance.GetType().GetMethods().Where(m => m.Name == name.Groups[1].Value)
                .Skip(name.Groups[2].Success ? int.Parse(name.Groups[2].Value) - 1 : 0)
                .FirstOrDefault(m => m.GetParameters().Length == texts.Length);
            if (method == null)
            {
                Console.Error.WriteLine($"No method {words[0]} with {texts.Length} arguments.");
                return false;
            }
            try
            {
                var arguments = method.GetParameters().Select((p, i) => Convert(texts[i], p.ParameterType)).ToArray();
                Print(method.Invoke(instance, arguments));
                return true;
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
                return false;
            }
        }

        private static object Convert(string text, Type type)
        {
            if (type.IsArray)
            {
                var items = text.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                var array = Array.CreateInstance(type.GetElementType(), items.Length);
                for (var i = 0; i < items.Length; i++) array.SetValue(Convert(items[i], type.GetElementType()), i);
                return array;
            }
            if (type.IsEnum) return Enum.Parse(type, text, true);
            if (type == typeof(string)) return text;
            return System.Convert.ChangeType(text, Nullable.GetUnderlyingType(type) ?? type, System.Globalization.CultureInfo.InvariantCulture);
        }

        private static void Print(object result)
        {
            if (result == null || result is string)
            {
                Console.WriteLine(result);
                return;
            }
            var writer = new StringWriter();
            new XmlSerializer(result.GetType()).Serialize(writer, result);
            Console.WriteLine(writer);
        }
    }
}
