/*
 * Handles certificate and XML-signature work: picking the user's signing certificate through the
 * Windows selection dialog, finding certificates by serial number, installing bundled root and
 * intermediate certificates into the current user's stores, creating enveloping signatures and
 * checking user signatures over HL7 clinical documents. Verification and display both rely on
 * VerifyUserSignatureReferences, which requires a UUID reference and a display-transformation
 * reference and returns the transformation's URI. VerifyUserSignature registers the document under
 * its uuid before the cryptographic check and clears every registration afterwards. The install
 * methods compare serial numbers before adding anything, so a certificate that is already present
 * is not added again.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Xsl;
using log4net;
using TALRITIX.eHealth.IK.DigSig;
using TALRITIX.eHealth.IK.DigSig.CryptoApi;
using TALRITIX.eHealth.IK.Model;
using TALRITIX.eHealth.IK.Model.Izjeme;
using TALRITIX.eHealth.IK.Properties;
using TALRITIX.eHealth.IK.Transform;
using TALRITIX.eHealth.IK.VarnostnaShema;
using XMLSig = System.Security.Cryptography.Xml;
using System.Security.Cryptography.X509Certificates;
using System.Collections.Generic;

namespace TALRITIX.eHealth.IK.Helpers
{
	public class DigSigHelper
	{
		private static readonly ILog Log = Logger.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// The overload without arguments uses ERecepti, so the dialog text names that application.
		/// </summary>
		public static X509Certificate2 SelectCertificateGUI()
		{
			return SelectCertificateGUI(Model.Application.ERecepti);
		}

		/// <summary>
		/// Lists the certificates in the current user's personal store that are valid right now and
		/// drops those without a usable private key. It then shows a single-selection dialog owned
		/// by the active window. It returns null when nothing was chosen, throws when more than one
		/// certificate comes back, and otherwise returns the one chosen; each of these paths closes
		/// the store.
		/// </summary>
		public static X509Certificate2 SelectCertificateGUI(Model.Application application)
		{
			X509Store store = new X509Store("MY", StoreLocation.CurrentUser);
			store.Open(OpenFlags.OpenExistingOnly);
			// FindByTimeValid with the current time keeps only certificates inside their validity
			// period. Passing false means the chain is not validated at this point.
			X509Certificate2Collection certificateList = store.Certificates.Find(X509FindType.FindByTimeValid, DateTime.Now, false);
			List<X509Certificate2> removeList = new List<X509Certificate2>();
			foreach (var certificate in certificateList)
			{
				// Unusable certificates are collected first and removed after the loop, because
				// removing items from the collection while enumerating it would throw.
				if (!HasPrivateKey(certificate))
					removeList.Add(certificate);
			}
			// Passing the active window handle as the owner makes the dialog modal to that window.
			IntPtr handle = NativeMethods.GetActiveWindow();
			Log.Debug("Active Window Handle: " + handle.ToString());
			certificateList.RemoveRange(removeList.ToArray());
			// Any application value other than the two checked below keeps this generic name.
			string applicationName = "eZdravje";
			if (application == Model.Application.ERecepti)
				applicationName = "eRecepti";
			else if (application == Model.Application.ENarocanje)
				applicationName = "eNaročanje";
			X509Certificate2Collection collection = X509Certificate2UI.SelectFromCollection(
				certificateList, 
				"Izbira digitalnega potrdila", 
				"Izberite digitalno potrdilo za prijavo v sistem " + applicationName + ".", 
				X509SelectionFlag.SingleSelection, 
				handle);

			if (collection.Count == 0)
			{
				store.Close();
				return null;
			}
			if (collection.Count != 1)
			{
				store.Close();
				throw new Exception("Izbrati morate eno samo digitalno potrdilo.");
			}
			X509Certificate2 certificate2 = collection[0];
			store.Close();
			return certificate2;
		}

		/// <summary>
		/// A true HasPrivateKey flag is not enough on its own. Reading PrivateKey forces the key to
		/// be opened, and any exception raised there counts as "no usable key".
		/// </summary>
		private static bool HasPrivateKey(X509Certificate2 cert)
		{
			if(!cert.HasPrivateKey)
				return false;
			try
			{
				var privateKey = cert.PrivateKey;
			}
			catch (Exception)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Decodes a base64 certificate and looks up the personal store by that certificate's
		/// serial number, returning the first match or null. Only the serial number is compared.
		/// Input that is not valid base64 throws a FormatException from Convert.
		/// </summary>
		public static X509Certificate2 FindCertificate(string b64EncodedCertPublicKey)
		{
			X509Certificate2 xTemp = new X509Certificate2(Convert.FromBase64String(b64EncodedCertPublicKey));
			X509Store xs = new X509Store("MY", StoreLocation.CurrentUser);
			xs.Open(OpenFlags.OpenExistingOnly);
			X509Certificate2Collection certificateList =
				xs.Certificates.Find(X509FindType.FindBySerialNumber, xTemp.SerialNumber, false);
			xs.Close();
			if (certificateList.Count == 0)
				return null;
			return certificateList[0];
		}

		/// <summary>
		/// Finds the document id in the id extension under the first fixed root value, falling back
		/// to the second root value, and returns false if neither is present. The document's stream
		/// is registered as "uuid:" + id so that the signature's UUID reference can resolve to it
		/// during verification. The result is true only when both the reference-structure check and
		/// the cryptographic check pass.
		/// </summary>
		public static bool VerifyUserSignature(string document, string signature, X509Certificate2 certificate)
		{
			XmlDocument xmlDocument = new XmlDocument();
			// With a null resolver, external DTDs and entities in the input are not fetched.
			xmlDocument.XmlResolver = null;
			xmlDocument.LoadXml(document);

			XmlNamespaceManager nsmgr =
				new XmlNamespaceManager(xmlDocument.NameTable);
			nsmgr.AddNamespace("hl7", "urn:hl7-org:v3");
			XmlNode documentIdNode = xmlDocument.SelectSingleNode(
				"hl7:ClinicalDocument/hl7:id[@root='1.3.6.1.4.1.19376.1.5.3.4.705.0001.22']/@extension", nsmgr);
			documentIdNode = documentIdNode ??
				xmlDocument.SelectSingleNode("hl7:ClinicalDocument/hl7:id[@root='1.3.6.1.4.1.19376.1.5.3.4.705.0001.19']/@extension", nsmgr);
			if (documentIdNode == null)
			{
				return false;
			}
			Log.Info("Verifying user signature for document " + documentIdNode.InnerText + ".");
			// This registration has to happen before verification, which is what looks the
			// reference up. The finally block clears it even when parsing or verification throws.
			UuidRequestCreator.AddToStream("uuid:" + documentIdNode.InnerText, document.GetStream());
			try
			{
				// Prefixes are bound to namespace URIs, so a manager built on the document's name
				// table still works for XPath queries on the separate signature document.
				nsmgr = new XmlNamespaceManager(xmlDocument.NameTable);
				nsmgr.AddNamespace("dsig", "http://www.w3.org/2000/09/xmldsig#");
				XmlDocument xmlSignature = new XmlDocument();
				xmlSignature.XmlResolver = null;
				xmlSignature.LoadXml(signature);

				string transformationUri;
				bool verified = VerifyUserSignatureReferences(xmlSignature, nsmgr, out transformationUri);
				Log.Info("Visualization used for signing: " + transformationUri);
				// The && short-circuits, so the cryptographic check is skipped when the reference
				// structure is already rejected.
				verified = verified && SignatureVerification.VerifyXmlSignature(xmlSignature.DocumentElement, certificate, nsmgr, null);
				return verified;
			}
			finally
			{
				UuidRequestCreator.ClearAll();
			}
		}

		/// <summary>
		/// Renders the document for display using the XSLT whose URI comes from the signature's
		/// transformation reference. It throws SplosnaIzjema when the signature's references do not
		/// pass the structure check. Stylesheets can call the XsltHelper instance through the
		/// urn:XsltHelperExtensionObj namespace.
		/// </summary>
		internal static string DisplayTransform(string dokument, string podpis)
		{
			XmlDocument xmlSignature = new XmlDocument();
			xmlSignature.XmlResolver = null;
			xmlSignature.LoadXml(podpis);
			XmlNamespaceManager nsmgr = new XmlNamespaceManager(xmlSignature.NameTable);
			nsmgr.AddNamespace("dsig", "http://www.w3.org/2000/09/xmldsig#");
			string transformationUri;
			if (!VerifyUserSignatureReferences(xmlSignature, nsmgr, out transformationUri))
				throw new SplosnaIzjema("Podpis ne ustreza formatu podpisa e-Recepta.");

			XmlReader doc = XmlReader.Create(new StringReader(dokument));
			StringBuilder sb = new StringBuilder();
			XmlWriter writer = XmlWriter.Create(sb);
			XslCompiledTransform displayXForm = new XslCompiledTransform();
			// The stylesheet is loaded from the URI taken from the signature, so the signature
			// decides which transformation is used.
			displayXForm.Load(transformationUri);
			XsltArgumentList utilityNamespace = new XsltArgumentList();
			utilityNamespace.AddExtensionObject("urn:XsltHelperExtensionObj", new XsltHelper());
			displayXForm.Transform(doc, utilityNamespace, writer);
			// Closing the writer flushes its buffered output into sb. Without this, ToString could
			// return incomplete output.
			writer.Close();
			return sb.ToString();
		}

		/// <summary>
		/// Returns the certificate in the first
		/// ds:Signature/ds:KeyInfo/ds:X509Data/ds:X509Certificate element, or null when that
		/// element is absent. The certificate is decoded but not validated here.
		/// </summary>
		internal static X509Certificate2 GetCertificateFromSignature(string signature)
		{
			XmlDocument signatureDoc = new XmlDocument();
			signatureDoc.XmlResolver = null;
			signatureDoc.LoadXml(signature);
			XmlNamespaceManager nsmgr = new XmlNamespaceManager(signatureDoc.NameTable);
			nsmgr.AddNamespace("ds", "http://www.w3.org/2000/09/xmldsig#");
			XmlNode cert = signatureDoc.SelectSingleNode("ds:Signature/ds:KeyInfo/ds:X509Data/ds:X509Certificate", nsmgr);
			if (cert != null)
				return new X509Certificate2(Convert.FromBase64String(cert.InnerText));
			return null;
		}

		/// <summary>
		/// Checks the current user's Root store for the embedded certificate by serial number. If
		/// it is missing, the method first shows a message telling the user to confirm in the next
		/// dialog and then adds it; adding to the user Root store makes Windows show its own
		/// confirmation prompt.
		/// </summary>
		internal static void InstallSigovCaRootCertificate()
		{
			var store = new X509Store(StoreName.Root, StoreLocation.CurrentUser);
			store.Open(OpenFlags.ReadWrite);
			var certCompare = new X509Certificate2(Resources.sigov_ca);
			// The validOnly argument is true, so an installed copy that fails validation counts as
			// absent.
			if (store.Certificates.Find(X509FindType.FindBySerialNumber, certCompare.SerialNumber, true).Count == 0)
			{
				MessageBox.Show("Za delo s sistemi eZdravja je potrebna namestitev korenskega digitalnega potrdila. Če ga želite namestiti sedaj, v naslednjem pogovornem oknu potrdite začetek postopka namestitve.", "Namestitev korenskega digitalnega potrdila", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				Log.Warn("Korenski certifikat (sigov-ca) ni nameščen. Nameščam...");
				store.Open(OpenFlags.ReadWrite);
				store.Add(certCompare);
			}
			// This is logged whether the certificate was just added or was already present.
			Log.Info("Korenski certifikat (sigov-ca) je nameščen.");
			store.Close();

		}

		/// <summary>
		/// Same check-and-add pattern for two embedded root certificates. The messageDisplayed flag
		/// limits the explanatory message to one appearance per call, even when both certificates
		/// are missing.
		/// </summary>
		internal static void InstallZZZSCARootCertificates()
		{
			bool messageDisplayed = false;
			var store = new X509Store(StoreName.Root, StoreLocation.CurrentUser);
			store.Open(OpenFlags.ReadWrite);
			var certCompare = new X509Certificate2(Resources.ZZZS_CA);
			if (store.Certificates.Find(X509FindType.FindBySerialNumber, certCompare.SerialNumber, true).Count == 0)
			{
				if (!messageDisplayed)
				{
					MessageBox.Show("Za delo s sistemi eZdravja je potrebna namestitev korenskega digitalnega potrdila. Če ga želite namestiti sedaj, v naslednjem pogovornem oknu potrdite začetek postopka namestitve.", "Namestitev korenskega digitalnega potrdila", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					messageDisplayed = true;
				}
				Log.Warn("Korenski certifikat (ZZZS-CA) ni nameščen. Nameščam...");
				store.Open(OpenFlags.ReadWrite);
				store.Add(certCompare);
			}
			Log.Info("Korenski certifikat (ZZZS-CA) je nameščen.");
			certCompare = new X509Certificate2(Resources.ZZZS_CA_G2);
			if (store.Certificates.Find(X509FindType.FindBySerialNumber, certCompare.SerialNumber, true).Count == 0)
			{
				if (!messageDisplayed)
				{
					MessageBox.Show("Za delo s sistemi eZdravja je potrebna namestitev korenskega digitalnega potrdila. Če ga želite namestiti sedaj, v naslednjem pogovornem oknu potrdite začetek postopka namestitve.", "Namestitev korenskega digitalnega potrdila", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					messageDisplayed = true;
				}
				Log.Warn("Korenski certifikat (ZZZS-CA G2) ni nameščen. Nameščam...");
				store.Open(OpenFlags.ReadWrite);
				store.Add(certCompare);
			}
			Log.Info("Korenski certifikat (ZZZS-CA G2) je nameščen.");
			store.Close();
		}

		/// <summary>
		/// Installs two embedded certificates into Root and a third into the intermediate
		/// CertificateAuthority store. The messageDisplayed flag carries across the store switch,
		/// so the user sees the message at most once.
		/// </summary>
		internal static void InstallPOSTArCARootCertificates()
		{
			bool messageDisplayed = false;
			var store = new X509Store(StoreName.Root, StoreLocation.CurrentUser);
			store.Open(OpenFlags.ReadWrite);
			var certCompare = new X509Certificate2(Resources.POSTArCA);
			if (store.Certificates.Find(X509FindType.FindBySerialNumber, certCompare.SerialNumber, true).Count == 0)
			{
				if (!messageDisplayed)
				{
					MessageBox.Show("Za delo s sistemi eZdravja je potrebna namestitev korenskega digitalnega potrdila. Če ga želite namestiti sedaj, v naslednjem pogovornem oknu potrdite začetek postopka namestitve.", "Namestitev korenskega digitalnega potrdila", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					messageDisplayed = true;
				}
				Log.Warn("Korenski certifikat (POSTArCA) ni nameščen. Nameščam...");
				store.Open(OpenFlags.ReadWrite);
				store.Add(certCompare);
			}
			Log.Info("Korenski certifikat (POSTArCA) je nameščen.");
			certCompare = new X509Certificate2(Resources.POSTArCA_Root);
			if (store.Certificates.Find(X509FindType.FindBySerialNumber, certCompare.SerialNumber, true).Count == 0)
			{
				if (!messageDisplayed)
				{
					MessageBox.Show("Za delo s sistemi eZdravja je potrebna namestitev korenskega digitalnega potrdila. Če ga želite namestiti sedaj, v naslednjem pogovornem oknu potrdite začetek postopka namestitve.", "Namestitev korenskega digitalnega potrdila", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					messageDisplayed = true;
				}
				Log.Warn("Korenski certifikat (POSTArCA Root) ni nameščen. Nameščam...");
				store.Open(OpenFlags.ReadWrite);
				store.Add(certCompare);
			}
			Log.Info("Korenski certifikat (POSTArCA Root) je nameščen.");
			store.Close();
			// The G2 certificate goes into the intermediate store, not Root, so a new store object
			// is opened for it.
			store = new X509Store(StoreName.CertificateAuthority, StoreLocation.CurrentUser);
			store.Open(OpenFlags.ReadWrite);
			certCompare = new X509Certificate2(Resources.POSTArCA_G2);
			if (store.Certificates.Find(X509FindType.FindBySerialNumber, certCompare.SerialNumber, true).Count == 0)
			{
				if (!messageDisplayed)
				{
					MessageBox.Show("Za delo s sistemi eZdravja je potrebna namestitev korenskega digitalnega potrdila. Če ga želite namestiti sedaj, v naslednjem pogovornem oknu potrdite začetek postopka namestitve.", "Namestitev korenskega digitalnega potrdila", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					messageDisplayed = true;
				}
				Log.Warn("Korenski certifikat (POSTArCA G2) ni nameščen. Nameščam...");
				store.Open(OpenFlags.ReadWrite);
				store.Add(certCompare);
			}
			Log.Info("Korenski certifikat (POSTArCA G2) je nameščen.");
			store.Close();
		}

		/// <summary>
		/// Installs one embedded certificate into Root and a second into the intermediate
		/// CertificateAuthority store, showing the explanatory message at most once.
		/// </summary>
		internal static void InstallGoDaddyG2RootCertificates()
		{
			bool messageDisplayed = false;
			var store = new X509Store(StoreName.Root, StoreLocation.CurrentUser);
			store.Open(OpenFlags.ReadWrite);
			var certCompare = new X509Certificate2(Resources.GoDaddyRootG2);
			if (store.Certificates.Find(X509FindType.FindBySerialNumber, certCompare.SerialNumber, true).Count == 0)
			{
				if (!messageDisplayed)
				{
					MessageBox.Show("Za delo s sistemi eZdravja je potrebna namestitev korenskega digitalnega potrdila. Če ga želite namestiti sedaj, v naslednjem pogovornem oknu potrdite začetek postopka namestitve.", "Namestitev korenskega digitalnega potrdila", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					messageDisplayed = true;
				}
				Log.Warn("Korenski certifikat (GoDaddyRootG2 Root) ni nameščen. Nameščam...");
				store.Open(OpenFlags.ReadWrite);
				store.Add(certCompare);
			}
			Log.Info("Korenski certifikat (GoDaddyRootG2 Root) je nameščen.");
			store.Close();
			store = new X509Store(StoreName.CertificateAuthority, StoreLocation.CurrentUser);
			store.Open(OpenFlags.ReadWrite);
			certCompare = new X509Certificate2(Resources.GoDaddyG2);
			if (store.Certificates.Find(X509FindType.FindBySerialNumber, certCompare.SerialNumber, true).Count == 0)
			{
				if (!messageDisplayed)
				{
					MessageBox.Show("Za delo s sistemi eZdravja je potrebna namestitev korenskega digitalnega potrdila. Če ga želite namestiti sedaj, v naslednjem pogovornem oknu potrdite začetek postopka namestitve.", "Namestitev korenskega digitalnega potrdila", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					messageDisplayed = true;
				}
				Log.Warn("Korenski certifikat (GoDaddyG2 G2) ni nameščen. Nameščam...");
				store.Open(OpenFlags.ReadWrite);
				store.Add(certCompare);
			}
			Log.Info("Korenski certifikat (GoDaddyG2 G2) je nameščen.");
			store.Close();

		}

		/// <summary>
		/// Adds the certificate to the current user's personal store unless a valid certificate
		/// with the same serial number is already there.
		/// </summary>
		internal static void InstallCertificate(X509Certificate2 certificate)
		{
			X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
			store.Open(OpenFlags.ReadWrite);
			if (store.Certificates.Find(X509FindType.FindBySerialNumber, certificate.SerialNumber, true).Count == 0)
			{
				Log.Info("Installing certificate " + certificate.Subject + " to user certificate store.");
				store.Add(certificate);
			}
			store.Close();
		}

		/// <summary>
		/// Parses the document, wraps its child nodes in a ds:Object with Id "message" and signs a
		/// Reference to "#message". The signer's certificate goes into KeyInfo, and the method
		/// returns the Signature element's XML. The cast requires the private key to be an
		/// RSACryptoServiceProvider; any other key type throws InvalidCastException.
		/// </summary>
		internal static string PerformEnvelopingSignature(X509Certificate2 certificate, string document)
		{
			// Sets the framework's non-public static field s_allowDetachedSignature to true when
			// that type and field exist. If either is absent, nothing changes and signing
			// continues.
			var type = typeof(XMLSig.Reference).Assembly.GetType("System.Security.Cryptography.Xml.Utils");
			if (type != null)
			{
				var field = type.GetField("s_allowDetachedSignature",
					BindingFlags.NonPublic | BindingFlags.Static);
				if (field != null)
				{
					field.SetValue(null, true);
				}
			}

			XMLSig.SignedXml signedXml = new XMLSig.SignedXml();
			RSACryptoServiceProvider key = (RSACryptoServiceProvider)certificate.PrivateKey;
			signedXml.SigningKey = key;
			XmlDocument xdoc = new XmlDocument();
			xdoc.LoadXml(document);
			XMLSig.DataObject envelope = new XMLSig.DataObject();
			envelope.Data = xdoc.ChildNodes;
			envelope.Id = "message";
			signedXml.AddObject(envelope);
			XMLSig.Reference reference = new XMLSig.Reference();
			reference.Uri = "#message";
			signedXml.AddReference(reference);
			XMLSig.KeyInfo keyInfo = new XMLSig.KeyInfo();
			keyInfo.AddClause(new XMLSig.KeyInfoX509Data(certificate));
			signedXml.KeyInfo = keyInfo;
			signedXml.TryComputeSignature();
			return signedXml.GetXml().OuterXml;
		}

		/// <summary>
		/// Requires at least two Reference elements, at least one of them with a UUID URI. The out
		/// parameter receives the URI of the first reference whose URI contains "tip" and
		/// "version". It returns false when the reference count or the UUID check fails.
		/// </summary>
		private static bool VerifyUserSignatureReferences(XmlDocument xmlDigitalSignature, XmlNamespaceManager nsmgr, out string transformationUri)
		{
			transformationUri = null;
			var references = xmlDigitalSignature.SelectNodes("dsig:Signature/dsig:SignedInfo/dsig:Reference", nsmgr);
			if (references == null || references.Count < 2)
			{
				Log.Error("User signature must contain two references.");
				return false;
			}
			if (! references.OfType<XmlNode>().Any(HasUUIDUri))
			{
				Log.Error("User signature does not contain a UUID type of reference to the document.");
				return false;
			}
			if(! references.OfType<XmlNode>().Any(HasTransformationURI))
			{
				Log.Error("User signature does not contain a reference to the display transformation.");
			}
			XmlNode trasformNode = references.OfType<XmlNode>().First(HasTransformationURI);
			transformationUri =
				trasformNode.Attributes.OfType<XmlAttribute>().First(a => { return a.Name == "URI" && a.Value.ToLower().Contains("tip") && a.Value.ToLower().Contains("version"); })
					.Value;
			return true;
		}

		/// <summary>
		/// The match is case-insensitive because both sides are compared in lower case. For
		/// example, a URI containing "TIP" and "Version" matches, while one containing only
		/// "version" does not.
		/// </summary>
		private static bool HasTransformationURI(XmlNode refNode)
		{
			if (refNode == null || refNode.Attributes == null) return false;
			return refNode.Attributes.OfType<XmlAttribute>().Any(a =>
			{
				return a.Name == "URI" && a.Value.ToLower().Contains("tip") && a.Value.ToLower().Contains("version");
			});
		}

		/// <summary>
		/// The match is case-insensitive through ToUpper. For example, "uuid:abc" and "UUID:abc"
		/// both match.
		/// </summary>
		private static bool HasUUIDUri(XmlNode refNode)
		{
			if (refNode == null || refNode.Attributes == null) return false;
			return refNode.Attributes.OfType<XmlAttribute>().Any(a => a.Name == "URI" && a.Value.ToUpper().Contains("UUID"));
		}

	}
}
