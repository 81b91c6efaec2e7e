// Stand-in for IIS's configuration API, which can't run here. It keeps the application pools and
// the sites with their applications in one XML file, whose path is in the IIS_STANDIN environment
// variable; CommitChanges writes it back. Only the members the project calls are here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
    public class ServerManager : IDisposable
    {
        readonly XDocument doc;

        public ServerManager()
        {
            // Reads the XML file named by IIS_STANDIN and throws when the variable is unset,
            // whereas the real ServerManager reads the machine's IIS configuration.
            doc = XDocument.Load(FilePath);
        }

        static string FilePath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("IIS_STANDIN");
                if (string.IsNullOrEmpty(path))
                    throw new Exception("IIS_STANDIN is not set: no IIS configuration to read");
                return path;
            }
        }

        public ApplicationPoolCollection ApplicationPools
        {
            get { return new ApplicationPoolCollection(doc.Root.Element("applicationPools")); }
        }

        public SiteCollection Sites
        {
            get { return new SiteCollection(doc.Root.Element("sites")); }
        }

        public void CommitChanges()
        {
            doc.Save(FilePath);
        }

        /// <summary>
        /// Does nothing in this stub; the real ServerManager releases its configuration resources
        /// on Dispose.
        /// </summary>
        public void Dispose()
        {
        }
    }

    /// <summary>A configuration element named by one of its attributes.</summary>
    public abstract class ConfigurationElement
    {
        internal readonly XElement Element;

        protected ConfigurationElement(XElement element)
        {
            Element = element;
        }
    }

    /// <summary>The child elements of one parent, found by the attribute that names them.</summary>
    public class ConfigurationElementCollection<T> : IEnumerable<T> where T : ConfigurationElement
    {
        readonly XElement parent;
        readonly string childName;
        readonly string key;
        readonly Func<XElement, T> create;

        internal ConfigurationElementCollection(XElement parent, string childName, string key, Func<XElement, T> create)
        {
            this.parent = parent;
            this.childName = childName;
            this.key = key;
            this.create = create;
        }

        public T this[string name]
        {
            get
            {
                XElement e = parent.Elements(childName).FirstOrDefault(c => (string)c.Attribute(key) == name);
                return e == null ? null : create(e);
            }
        }

        public void Remove(T element)
        {
            element.Element.Remove();
        }

        public IEnumerator<T> GetEnumerator()
        {
            return parent.Elements(childName).Select(create).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class ApplicationPool : ConfigurationElement
    {
        internal ApplicationPool(XElement element) : base(element) { }

        public string Name { get { return (string)Element.Attribute("name"); } }
    }

    public class ApplicationPoolCollection : ConfigurationElementCollection<ApplicationPool>
    {
        internal ApplicationPoolCollection(XElement parent) : base(parent, "add", "name", e => new ApplicationPool(e)) { }
    }

    public class Site : ConfigurationElement
    {
        internal Site(XElement element) : base(element) { }

        public ApplicationCollection Applications { get { return new ApplicationCollection(Element); } }
    }

    public class SiteCollection : ConfigurationElementCollection<Site>
    {
        internal SiteCollection(XElement parent) : base(parent, "site", "name", e => new Site(e)) { }
    }

    public class Application : ConfigurationElement
    {
        internal Application(XElement element) : base(element) { }
    }

    public class ApplicationCollection : ConfigurationElementCollection<Application>
    {
        internal ApplicationCollection(XElement parent) : base(parent, "application", "path", e => new Application(e)) { }
    }
}
