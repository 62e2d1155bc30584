/*
 * Helper code with an enum-description extension, dialog-driven loading of XML files and
 * certificates, display of PDF bytes in the system's default viewer, and XML serialization.
 * LoadSignature takes an XML signature, either passed in or chosen by the user, and gets the
 * signing certificate from its KeyInfo element or from a .cer file the user picks. ShowInteraction
 * writes the bytes to a Temp folder beside the executing assembly and deletes the file once the
 * launched viewer process exits.
 */
using System.Reflection;

namespace IKReceptiTest.Helpers
{
    using System;
    using System.Windows.Forms;
    using System.ComponentModel;
    using System.Security.Cryptography.X509Certificates;
    using System.IO;
    using System.Xml;
    using System.Security.AccessControl;

    public static class ExtensionMethods
    {
        /// <summary>
        /// Lahka pot pridobivanja opisa Enum vrednosti
        /// </summary>
        /// <param name="instance">Enum instance</param>
        public static string GetDescription(this Enum instance)
        {
            // Starts from the value's name and replaces it with the Description text of every
            // field whose value equals the instance. If several names share the value, the last
            // match wins. A flags combination or an undefined value matches no field, so the
            // ToString result is returned.
            string description = instance.ToString();
            foreach (FieldInfo fi in instance.GetType().GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.GetField))
            {
                if (fi.GetValue(null).Equals(instance))
                {
                    foreach (Attribute attr in fi.GetCustomAttributes(true))
                    {
                        if (attr is DescriptionAttribute)
                        {
                            description = (attr as DescriptionAttribute).Description;
                        }
                    }
                }
            }

            return description;
        }
    }
    public class Common
    {
        public static string LoadXmlFromFile(string dialogTitle)
        {
            string fileContent = string.Empty;

            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.InitialDirectory = "c:\\";
            openFileDialog.Filter = "XML datoteke (*.xml)|*.xml|Vse datoteke (*.*)|*.*";
            openFileDialog.FilterIndex = 1;
            openFileDialog.RestoreDirectory = true;
            openFileDialog.Title = dialogTitle;

            // Cancelling the dialog and failing to read the file both return an empty string; a
            // read error is also shown in a message box.
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    Stream fileStream = openFileDialog.OpenFile();
                    using (fileStream)
                    {
                        // The reader itself is not disposed, but the using block closes the
                        // underlying stream.
                        fileContent = new StreamReader(fileStream).ReadToEnd();
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Error: Could not read file from disk. Original error: " + ex.Message);
                }
            }

            return fileContent;
        }

        public static bool LoadSignature(ref string signature, ref X509Certificate2 signatureCertificate)
        {
            // A non-empty signature passed in is used as is; otherwise the user is asked for a
            // file, and an empty result from cancelling or a read failure returns false.
            if (string.IsNullOrEmpty(signature))
                signature = LoadXmlFromFile("Odpiranje datoteke z digitalnim podpisom paketa.");

            if (string.IsNullOrEmpty(signature))
                return false;

            // XML or base-64 errors raised while extracting the certificate are not caught here
            // and reach the caller.
            signatureCertificate = GetCertificateFromSignature(signature);
            if (signatureCertificate == null)
            {
                // Without an embedded certificate the method returns false whatever the user
                // answers; answering Yes and choosing a file still fills signatureCertificate
                // through the ref parameter.
                if (MessageBox.Show("Podpis ne vsebuje javnega ključa digitalnega potrdila. Ga želite poiskati sami?",
                    "Digitalno potrdilo", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    OpenFileDialog openFileDialog = new OpenFileDialog();
                    openFileDialog.InitialDirectory = "c:\\";
                    openFileDialog.Filter = "Certifikati (*.cer)|*.cer|Vse datoteke (*.*)|*.*";
                    openFileDialog.FilterIndex = 1;
                    openFileDialog.RestoreDirectory = true;

                    if (openFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        signatureCertificate = new X509Certificate2(openFileDialog.FileName);
                    }

                    return false;
                }
                else
                    return false;
            }

            return true;
        }

        private static X509Certificate2 GetCertificateFromSignature(string signature)
        {
            XmlDocument signatureDoc = new XmlDocument();
            // A null resolver stops the document from fetching external resources such as DTDs
            // while it loads.
            signatureDoc.XmlResolver = null;
            signatureDoc.LoadXml(signature);

            XmlNamespaceManager ns = new XmlNamespaceManager(signatureDoc.NameTable);
            ns.AddNamespace("ds", "http://www.w3.org/2000/09/xmldsig#");

            // The path is relative to the document node, so it matches only when ds:Signature in
            // the XML-DSig namespace is the root element; the first matching X509Certificate text
            // is base-64 decoded into the certificate.
            XmlNode certificateNode = signatureDoc.SelectSingleNode("ds:Signature/ds:KeyInfo/ds:X509Data/ds:X509Certificate", ns);
            if (certificateNode != null)
            {
                return new X509Certificate2(Convert.FromBase64String(certificateNode.InnerText));
            }

            return null;
        }

        public static void ShowInteraction(byte[] pdfBytes)
        {
            if (pdfBytes != null)
            {
                // A new GUID gives each PDF a unique file name, so viewers opened one after
                // another do not overwrite each other's files.
                Guid id = Guid.NewGuid();
                string fileName = Path.Combine(GetApplicationTempPath(), string.Format("{0}.pdf", id));

                try
                {
                    Common.WriteStreamToFilename(pdfBytes, fileName);

                    // Starting the file path itself opens it in the program registered for .pdf;
                    // EnableRaisingEvents is required for Exited to fire.
                    var pdfViewerProc = new System.Diagnostics.Process
                    {
                        StartInfo = { FileName = fileName },
                        EnableRaisingEvents = true
                    };
                    pdfViewerProc.Exited += new EventHandler(PdfViewerProc_Exited);
                    pdfViewerProc.Start();
                }
                catch (Exception)
                {
                    // Any write or start failure is rethrown with its original stack trace.
                    throw;
                }
            }
        }

        private static void PdfViewerProc_Exited(object sender, EventArgs e)
        {
            var proc = sender as System.Diagnostics.Process;
            if (proc != null)
            {
                try
                {
                    // Delete failures are swallowed so the event handler never throws.
                    System.IO.File.Delete(proc.StartInfo.FileName);
                }
                catch (Exception)
                { }
            }
        }
        
		public static string GetApplicationTempPath()
		{
			// The trailing backslash makes CheckPath, which takes Path.GetDirectoryName, check the
			// Temp folder itself rather than its parent, because GetDirectoryName of "X\Temp\" is
			// "X\Temp".
			string applicationTempPath = Path.Combine(GetApplicationPath(), @"Temp\");
			CheckPath(applicationTempPath, true);
			return applicationTempPath;
		}

		private static void WriteStreamToFilename(byte[] stream, string fileName)
		{
			// FileMode.Create overwrites any existing file with the same name.
			FileStream outputStream = new FileStream(fileName, FileMode.Create);
			outputStream.Write(stream, 0, stream.Length);
			outputStream.Close();
		}

		private static bool CheckPath(string path, bool createIfNotExists)
		{
			// Only the directory part of path is checked, and Create also makes any missing parent
			// folders.
			DirectoryInfo di = new DirectoryInfo(Path.GetDirectoryName(path));
			if (di.Exists)
			{
				return true;
			}

			if (createIfNotExists)
			{
				di.Create();

				return true;
			}
			else
			{
				return false;
			}
		}

		private static string GetApplicationPath()
		{
			// Uses the folder of the executing assembly's file, so Temp is created beside it.
			return Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
		}
	}

    /// <summary>
    /// Helper class to serialize DataContracts to XML.
    /// </summary>
    class SerializationHelper
    {
        /// <summary>
        /// Parse a string of XML into an instance of T.
        /// </summary>
        public static T Deserialize<T>(string objectXml) where T : class
        {
            // Only InvalidOperationException, which XmlSerializer raises for XML that does not fit
            // T, is wrapped in ArgumentException; other exceptions pass through unchanged.
            try
            {
                StringReader sr = new StringReader(objectXml);

                //Setup serializer and deserialize 
				System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(T));
                T objectToDeserialize = serializer.Deserialize(sr) as T;

                sr.Close();

                return objectToDeserialize;
            }
            catch (InvalidOperationException ex)
            {
                throw new ArgumentException(string.Format("XML struktura ne ustreza zahtevanemu tipu {0}.", typeof(T).FullName), ex);
            }
        }

        /// <summary>
        /// Parse an instance of DataContract into a String
        /// </summary>
        public static string Serialize<T>(T objectToSerialize) where T : class
        {
            // Any failure, including building the serializer for T, is wrapped in
            // ApplicationException that names the type.
            try
            {
				StringWriter sw = new StringWriter();

				//Setup serializer and serialize 
				System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(T));
			   
				serializer.Serialize(sw, objectToSerialize);
                // Because StringWriter reports UTF-16 as its encoding, the XML declaration in the
                // result states utf-16.
                string serializedDataContract = sw.ToString();

                sw.Close();

                return serializedDataContract;
            }
            catch (Exception ex)
            {
                throw new ApplicationException(string.Format("Notranja napaka pri serializaciji objekta tipa {0}.", typeof(T).FullName), ex);
            }
        }
    }
}
