/*
 * Turns a flat collection of PMHX records, linked by ParentId with 0 marking a root, into a
 * hierarchy in two forms: an indented XML file of nested Node elements, and a tree of PmhxXmlNode
 * objects kept on the shared FenveVoContext. OnLoaded stores the flat list and the built object
 * tree in the context, while CreateICD9Xml writes the file. Both walk the hierarchy recursively,
 * re-scanning the whole flat list to find each node's children. Both also cast every item to PMHX,
 * so the collection must be an ObservableCollection<object> holding only PMHX items.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using telviRo.Application;
using telviRo.Domain;
using System.Xml;
using telviRo.Application.ViewModels;

namespace telviRo.Application
{
    public class TreeViewControl 
    {
       private ObservableCollection<object> source;
        public ObservableCollection<object> Source
        {
            get { return source; }
            set { source = value; }
        }

        /// <summary>
        /// Keeps the same collection instance as PMHXSearchDetails, builds the object tree from it,
        /// and then raises the IsICD9FileCreated flag.
        /// </summary>
        public static void OnLoaded(object icd9Collection)
        {
            FenveVoContext.Current.PMHXSearchDetails = icd9Collection as ObservableCollection<object>;
            FenveVoContext.Current.PmhxXmlNodeSearchDetails = ConvertXMLNodeInObject(icd9Collection);
            FenveVoContext.Current.IsICD9FileCreated = true;
        }

        public static void CreateICD9Xml(object icd9Collection)
        {
            // The file is ICD9.xml in the application's base directory; an existing file there is
            // overwritten, and a null encoding makes the writer use UTF-8.
            XmlTextWriter writer = new XmlTextWriter(@System.AppDomain.CurrentDomain.BaseDirectory + "ICD9.xml", null);
            writer.Formatting = Formatting.Indented;
            writer.WriteStartDocument();
            writer.WriteStartElement("Nodes");
            var pmhxs = icd9Collection as ObservableCollection<object>;
            // Only records with ParentId 0 become top-level Node elements; every other record is
            // reached through LoadTree.
            var pmhx = pmhxs.Cast<PMHX>().Where(l => l.ParentId == 0).ToList();
            if (pmhx.Count > 0)
            {
                for (int i=0;i<=pmhx.Count - 1;i++)
                {
                    writer.WriteStartElement("Node");
                    writer.WriteAttributeString("Name", pmhx[i].Name);
                    writer.WriteAttributeString("Value", pmhx[i].Id.ToString());
                    writer.WriteAttributeString("ParentID", pmhx[i].ParentId.ToString());
                    writer.WriteAttributeString("Scode", pmhx[i].Scode);
                    writer.WriteAttributeString("Hidden", pmhx[i].Hidden.ToString());
                    // The child lookup only decides IsLeaf, since LoadTree repeats the same scan;
                    // root Scode values are written unchanged.
                    var childs = pmhxs.Cast<PMHX>().Where(l => l.ParentId == pmhx[i].Id).ToList();
                    if (childs.Count > 0)
                    {
                        writer.WriteAttributeString("IsLeaf", "False");
                        writer.WriteAttributeString("IsExpanded", "False");
                        // LoadTree writes all descendants while this root element is still open,
                        // so they nest inside it before the end tag below.
                        LoadTree(pmhxs, pmhx[i], writer);
                        writer.WriteEndElement();
                    }
                    else
                    {
                        writer.WriteAttributeString("IsLeaf", "True");
                        writer.WriteAttributeString("IsExpanded", "False");
                        writer.WriteEndElement();
                    }

                }
            }
            FenveVoContext.Current.IsICD9FileCreated = true;
            writer.WriteEndDocument();
            writer.Flush();
            writer.Close();
        }

        /// <summary>
        /// Depth-first writer: for each direct child of pmhx it opens a Node, writes its
        /// attributes, recurses if that child has children of its own, then closes the element.
        /// Siblings keep their order in the source collection.
        /// </summary>
        private static void LoadTree(ObservableCollection<object> source, PMHX pmhx,XmlTextWriter writer)
        {
            var childCollection = source.Cast<PMHX>().Where(l => l.ParentId == pmhx.Id).ToList();
          
            for (int i = 0; i < childCollection.Count; i++)
            {
                // The grandchild scan decides between the branch form, which recurses, and the
                // leaf form.
                var childs = source.Cast<PMHX>().Where(l => l.ParentId == childCollection[i].Id).ToList();
                if (childs.Count > 0)
                {
                    writer.WriteStartElement("Node");
                    writer.WriteAttributeString("Name", childCollection[i].Name);
                    writer.WriteAttributeString("Value", childCollection[i].Id.ToString());
                    writer.WriteAttributeString("ParentID", childCollection[i].ParentId.ToString());
                    writer.WriteAttributeString("Scode", childCollection[i].Scode);
                    writer.WriteAttributeString("Hidden", childCollection[i].Hidden.ToString());
                    writer.WriteAttributeString("IsLeaf", "False");
                    writer.WriteAttributeString("IsExpanded", "False");
                    LoadTree(source, childCollection[i], writer);
                    writer.WriteEndElement();
                }
                else
                {
                    writer.WriteStartElement("Node");
                    writer.WriteAttributeString("Name", childCollection[i].Name);
                    writer.WriteAttributeString("Value", childCollection[i].Id.ToString());
                    writer.WriteAttributeString("ParentID", childCollection[i].ParentId.ToString());
                    // Only leaf Scodes change: a four-character code gets a dot after its third
                    // character, so "ABCD" becomes "ABC.D", while codes of any other length, and
                    // all branch and root codes, are written as they are.
                    writer.WriteAttributeString("Scode", childCollection[i].Scode.Length==4?childCollection[i].Scode.Insert(3,"."):childCollection[i].Scode);
                    writer.WriteAttributeString("Hidden", childCollection[i].Hidden.ToString());
                    writer.WriteAttributeString("IsLeaf", "True");
                    writer.WriteAttributeString("IsExpanded", "False");
                    writer.WriteEndElement();
                }

            }
        }
        
        /// <summary>
        /// Builds the in-memory tree: each root becomes a PmhxXmlNode, and branch roots get their
        /// descendants filled in by LoadChildInNode before being added to the returned collection.
        /// </summary>
        private static ObservableCollection<PmhxXmlNode> ConvertXMLNodeInObject(object icd9Collection)
        {
            var source = icd9Collection as ObservableCollection<object>;
            ObservableCollection<PmhxXmlNode> PMHXXMLNodeCollections = new ObservableCollection<PmhxXmlNode> { };
            source.Cast<PMHX>().Where(l => l.ParentId == 0).ToList().AsParallel().ForEach(p =>
            {
                // Roots have no Parent; IsLeaf is set below from the child scan.
                PmhxXmlNode pmhxXmlNode = new PmhxXmlNode { Name = p.Name, Value = p.Id, ParentId = p.ParentId, Scode = p.Scode, Hidden = p.Hidden, Parent = null }; ;
                if (source.Cast<PMHX>().Where(l => l.ParentId == p.Id).ToList().Count > 0)
                {
                    pmhxXmlNode.IsLeaf = false;
                    // Passes the lazy Cast sequence, so each Where inside LoadChildInNode
                    // enumerates the source again.
                    LoadChildInNode(source.Cast<PMHX>(), pmhxXmlNode);
                }
                else
                {
                    pmhxXmlNode.IsLeaf = true;
                }
                PMHXXMLNodeCollections.Add(pmhxXmlNode);
            });
            return PMHXXMLNodeCollections;
        }

        /// <summary>
        /// Replaces pmhx.Childs with a new collection of its direct children, recursing for any
        /// child that has children of its own. Each child's Parent points back to pmhx, so the tree
        /// can be walked up as well as down. Unlike the XML form, Scode is copied without
        /// reformatting.
        /// </summary>
        private static void LoadChildInNode(IEnumerable<PMHX> source, PmhxXmlNode pmhx)
        {
            List<PMHX> childCollection = source.Where(l => l.ParentId == pmhx.Value).ToList();
            pmhx.Childs = new ObservableCollection<PmhxXmlNode> { };
            pmhx.Childs.AddRangeWithoutLock(childCollection.Select(c=> 
            {
                PmhxXmlNode pmhxXmlNode = null;
                if (source.Where(l => l.ParentId == c.Id).ToList().Count > 0)
                {
                    pmhxXmlNode = new PmhxXmlNode { Name = c.Name, Value = c.Id, ParentId = c.ParentId, Scode = c.Scode, Hidden = c.Hidden, IsLeaf = false,Parent=pmhx };
                    LoadChildInNode(source, pmhxXmlNode);
                }
                else
                {
                    pmhxXmlNode = new PmhxXmlNode { Name = c.Name, Value = c.Id, ParentId = c.ParentId, Scode = c.Scode, Hidden = c.Hidden, IsLeaf = true, Parent = pmhx };
                }
                return pmhxXmlNode;
            }));
        }
    }
}
