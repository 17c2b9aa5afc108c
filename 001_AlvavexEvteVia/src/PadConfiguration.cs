using System.Collections;

namespace Alvavex.EvteVia
{
    /// <summary>
    /// Settings of one signature pad provider. Provider is one of the ids in PadProviders;
    /// Properties holds string values by name, which are handed to the pad module as its
    /// properties (ALVAVEXPadWrapper.InitProperties). A missing name reads as null.
    /// </summary>
    public class PadConfiguration
    {
        private string m_Provider;
        private Hashtable m_Properties = new Hashtable();

        public PadConfiguration(string provider)
        {
            m_Provider = provider;
        }

        public string Provider
        {
            get { return m_Provider; }
        }

        public Hashtable Properties
        {
            get { return m_Properties; }
        }
    }
}
