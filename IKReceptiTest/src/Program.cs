using System;
using System.Windows.Forms;

namespace IKReceptiTest
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            // Mono's SignedXml resolves no reference outside the signed document (see stubs/MonoXmlDsig), and the smart
            // card's key and PinManager's pipe need stubs/MonoCard.
            MonoXmlDsig.ExternalReferences.Install();
            MonoCard.CardPaths.Install();
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Views.MainForm());
        }
    }
}
