using System.Resources;
using System.Reflection;
using System.Data;
using System.IO;

namespace obsaNix
{
    public class obsaNix
    {
        public static DataSet LoadData(string filename)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            DataSet ds = new DataSet();
            try
            {

                // Resource names are prefixed with "obsaNix."; a missing resource yields a null
                // stream, making this constructor throw.
                StreamReader reader = new StreamReader(assembly.GetManifestResourceStream("obsaNix." + filename));
                ds.ReadXml(reader);
                reader.Dispose();
            }
            catch
            {
            }
            // Any failure leaves ds empty, or partly filled if ReadXml stopped midway.
            return ds;
        }
    }
}
