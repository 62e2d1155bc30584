// IKServer: teče na uporabnikovem računalniku (s certifikatom, kartico in PinManager) in izvaja klice, ki jih knjižnica
// iz seje oddaljenega namizja pošlje kot datoteke (IKServer.FileWatcher, FileWatcherENAR) v mapo LokalnaMapa.
//   IKServer [konfiguracija.xml]
// Zahtevo izvede član Operations (eRecepti) ali OperationsENAR (eNaročanje) z imenom korenskega elementa; surov XML
// Konfiguracija je Configure. Odgovor zapiše WriteResponse v obliki, ki jo FileWatcher prebere.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using System.Xml.Serialization;
using TALRITIX.eHealth.IK.Helpers;
using TALRITIX.eHealth.IK.Konfiguracija;
using TALRITIX.eHealth.IK.Model;
using TALRITIX.eHealth.IK.Model.Remote;

namespace TALRITIX.eHealth.IK.IKServer
{
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            // Pod Mono: zunanje reference podpisov (uuid:, URL transformacije) se razrešijo kot v .NET Framework.
            MonoXmlDsig.ExternalReferences.Install();
            // Pod Mono: kartica (ključ potrdila, cev PinManager), ki jo ima program na uporabnikovem računalniku.
            MonoCard.CardPaths.Install();
            if (args.Length > 0)
            {
                IKConfig.Configure(File.ReadAllText(args[0]));
            }
            Directory.CreateDirectory(IKConfig.Konfiguracija.LokalnaMapa);
            var helper = new FileSystemWatcherHelper(IKConfig.Konfiguracija);
            // Ena instanca vsakega izvajalca, kot pri COM gostitelju: prijava velja za vse naslednje klice.
            var operations = new object[] { new Operations(), new OperationsENAR() };
            var requests = new System.Collections.Concurrent.BlockingCollection<string>();
            var watcher = helper.GetRequestWatcher();
            watcher.Created += (sender, e) => requests.Add(e.FullPath);
            Console.WriteLine("IKServer: " + IKConfig.Konfiguracija.LokalnaMapa);
            foreach (var path in requests.GetConsumingEnumerable())
            {
                try
                {
                    WaitUntilWritten(path);
                    var response = Dispatch(operations, helper.Read(path));
                    if (response != null)
                    {
                        helper.WriteResponse(Path.GetFileNameWithoutExtension(path), response);
                    }
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(path + ": " + (e is TargetInvocationException ? e.InnerException : e));
                }
            }
        }

        /// <summary>Datoteka zahteve je ustvarjena pred vsebino: počaka, da se njena velikost ustali.</summary>
        private static void WaitUntilWritten(string path)
        {
            long size;
            do
            {
                size = new FileInfo(path).Length;
                Thread.Sleep(100);
            }
            while (size == 0 || size != new FileInfo(path).Length);
        }

        /// <summary>
        /// Izvede zahtevo in vrne odgovor (XML), ali null za klic brez odgovora (Configure, SetReturnSignature).
        /// </summary>
        public static string Dispatch(object[] operations, string request)
        {
            var root = XElement.Parse(request).Name.LocalName;
            if (root == nameof(Konfiguracija.Konfiguracija))
            {
                ((IOperations)operations[0]).Configure(request);
                return null;
            }
            var requestType = typeof(Login).Assembly.GetType(typeof(Login).Namespace + "." + root, true);
            var fields = requestType.GetFields().Where(f => f.Name != "application").ToArray();
            var call = Deserialize(request, requestType);
            var application = requestType.GetField("application")?.GetValue(call) as string;
            var names = new[] { root, root.Replace("WithSignature", ""), root.EndsWith("Operation") ? root.Substring(0, root.Length - 9) : root };
            var targets = (application == Application.ENarocanje.GetValue() ? Enumerable.Reverse(operations) : operations)
                .SelectMany(o => o.GetType().GetMethods().Select(m => new { Operations = o, Method = m }))
                .Where(c => names.Any(n => string.Equals(n, c.Method.Name, StringComparison.OrdinalIgnoreCase)) && c.Method.GetParameters().Length == fields.Length)
                .ToArray();
            var target = targets.First();
            var parameters = target.Method.GetParameters();
            var arguments = parameters.Select((p, i) => Convert(
                (fields.FirstOrDefault(f => string.Equals(f.Name, p.Name, StringComparison.OrdinalIgnoreCase)) ?? fields[i]).GetValue(call),
                p.ParameterType)).ToArray();
            var returnType = target.Method.ReturnType;
            if (returnType == typeof(void))
            {
                // Zahteva brez polja application (SetReturnSignature) ne pove, kateri izvajalec jo pošilja: velja za oba.
                foreach (var each in requestType.GetField("application") == null ? targets : new[] { target })
                {
                    each.Method.Invoke(each.Operations, arguments);
                }
                return null;
            }
            var result = target.Method.Invoke(target.Operations, arguments);
            if (returnType.IsValueType)
            {
                return SerializationHelper.Serialize(new Reply { Object = result });
            }
            using (var writer = new StringWriter())
            {
                new XmlSerializer(returnType).Serialize(writer, result);
                return writer.ToString();
            }
        }

        private static object Deserialize(string xml, Type type)
        {
            using (var reader = new StringReader(xml))
            {
                return new XmlSerializer(type).Deserialize(reader);
            }
        }

        /// <summary>
        /// Vrednost iz zahteve kot parameter (tabela po členih): naštevni tip iz GetValue(), drug tip iz svojega XML, oddaljeni
        /// zdravstveni delavec kot Zdravnik ali Farmacevt (enako imenovane lastnosti).
        /// </summary>
        private static object Convert(object value, Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (value == null || type.IsInstanceOfType(value))
            {
                return value;
            }
            if (type.IsArray && value is Array items)
            {
                var array = Array.CreateInstance(type.GetElementType(), items.Length);
                for (var i = 0; i < items.Length; i++)
                {
                    array.SetValue(Convert(items.GetValue(i), type.GetElementType()), i);
                }
                return array;
            }
            if (value is string text)
            {
                return type.IsEnum
                    ? Enum.GetValues(type).Cast<Enum>().First(e => e.GetValue() == text)
                    : Deserialize(text, type);
            }
            var converted = Activator.CreateInstance(type);
            foreach (var property in value.GetType().GetProperties().Where(p => type.GetProperty(p.Name)?.CanWrite == true))
            {
                var target = type.GetProperty(property.Name);
                target.SetValue(converted, Convert(property.GetValue(value), target.PropertyType));
            }
            return converted;
        }
    }
}
