/*
 * Static helpers wrap System.Xml so callers can build, read and serialize small XML documents
 * without handling XmlDocument directly. The loading methods parse text into a new XmlDocument and
 * return an element from it. Child creation and serialization then go back through that element's
 * OwnerDocument. Reads go through GetNodeInnerText, whose typed overloads parse the child's text
 * and fall back to 0 or false. Writes append new child elements or set attributes, and
 * serialization emits the whole owner document rather than a single element.
 */
using System;
using System.Text;
using System.Xml;
namespace MILibraryConfig
{
    public class MIXml
    {
        public static XmlElement LoadXml(string text)
        {
            XmlDocument xmlDoc = new XmlDocument();
            XmlDeclaration xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
            xmlDoc.InsertBefore(xmldecl, xmlDoc.DocumentElement);
            // Malformed text throws XmlException here, and the returned element is the text's
            // root, whatever its name.
            xmlDoc.LoadXml(text);
            return xmlDoc.DocumentElement;
        }
        public static XmlElement CreateXmlConfig()
        {
            XmlDocument xmlDoc = new XmlDocument();
            XmlDeclaration xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
            // With no root yet, InsertBefore appends the declaration, so it stays the first child
            // and the config root added next follows it; XmlToString then outputs it too.
            xmlDoc.InsertBefore(xmldecl, xmlDoc.DocumentElement);
            return AddNode(xmlDoc, "config");
        }
        public static XmlElement LoadXmlConfig(string text)
        {
            XmlDocument xmlDoc = new XmlDocument();
            XmlDeclaration xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
            xmlDoc.InsertBefore(xmldecl, xmlDoc.DocumentElement);
            xmlDoc.LoadXml(text);
            // The XPath "config" is evaluated against the document node, so it matches only a root
            // element named config, and any other root yields null.
            return SelectSingleNode(xmlDoc, "config");
        }
        public static XmlElement AddNode(XmlDocument doc, string name)
        {
            XmlElement node = doc.CreateElement(name);
            // A document may hold only one element child, so calling this on a document that
            // already has a root throws.
            return doc.AppendChild(node) as XmlElement;
        }
        public static XmlElement AddNode(XmlElement node, string name)
        {
            XmlElement child = node.OwnerDocument.CreateElement(name);
            return node.AppendChild(child) as XmlElement;
        }
        public static void RemoveNode(XmlElement rootNode, string name)
        {
            // name is an XPath and only the first match is removed; RemoveChild throws if that
            // match is not a direct child of rootNode.
            XmlElement node = SelectSingleNode(rootNode, name);
            if (node != null)
            {
                rootNode.RemoveChild(node);
            }
        }
        /// <summary>
        /// 获取子节点的内容
        /// </summary>
        /// <param name="node"></param>
        /// <param name="xpath"></param>
        /// <returns></returns>
        public static string GetNodeInnerText(XmlElement node, string xpath)
        {
            XmlNode validateNode = node.SelectSingleNode(xpath);
            // A missing node reads as an empty string, so callers cannot tell an absent child from
            // an empty one.
            return validateNode == null ? string.Empty : validateNode.InnerText;
        }
        public static XmlElement SetNodeInnterText(XmlElement node, string name, object text)
        {
            // This always appends a new child, so calling it twice with the same name leaves two
            // elements, and GetNodeInnerText then reads the first.
            XmlElement child = AddNode(node, name);
            child.InnerText = text == null ? string.Empty : text.ToString();
            return child;
        }
        public static XmlElement SelectSingleNode(XmlNode xml, string name)
        {
            // Matches that are not elements, such as attributes or text nodes, become null through
            // the as cast.
            return xml.SelectSingleNode(name) as XmlElement;
        }
        public static XmlElement GetNode(XmlNode node, int index)
        {
            // ChildNodes counts every child, including text and comments, so the index may land on
            // a non-element and return null.
            return node.ChildNodes[index] as XmlElement;
        }


        //******************分近却别泛型*********************

        public static string GetNodeInnerText(XmlElement node, string name, string flag)
        {
            // flag is ignored; it only selects this overload.
            return GetNodeInnerText(node, name);
        }
        public static XmlNode GetXmlSelectSingleNode(string path, XmlDocument xmlDoc) {
            return xmlDoc.SelectSingleNode(path);
        }

        public static T GetNodeInnerText<T>(XmlElement node, string name, T flag, Func<string, T> func)
        {
            // When the node is missing, func receives an empty string and must handle it.
            return func(GetNodeInnerText(node, name));
        }
        public static double GetNodeInnerText(XmlElement node, string name, double flag)
        {
            double value = 0;
            // Missing or unparsable text such as "abc" leaves value at 0, and parsing follows the
            // current culture's decimal separator.
            double.TryParse(GetNodeInnerText(node, name), out value);
            return value;
        }
        public static float GetNodeInnerText(XmlElement node, string name, float flag)
        {
            float value = 0;
            float.TryParse(GetNodeInnerText(node, name), out value);
            return value;
        }
        public static int GetNodeInnerText(XmlElement node, string name, int flag)
        {
            int value = 0;
            // For example, "12" gives 12, while "12.5" or "99999999999" fail and give 0.
            int.TryParse(GetNodeInnerText(node, name), out value);
            return value;
        }

        public static bool GetNodeInnerText(XmlElement node, string name, bool flag)
        {
            bool value = false;
            // bool.TryParse accepts "true" or "False" in any letter case, but "1" or "yes" fail
            // and give false.
            bool.TryParse(GetNodeInnerText(node, name), out value);
            return value;
        }
        public static void SetAttribute(XmlElement node, string name, object value)
        {
            // value must not be null, because ToString is called on it.
            node.SetAttribute(name, value.ToString());
        }

        /// <param name="node"></param>
        /// <param name="name"></param>
        /// <param name="def">如果属性不存在的话返回默认值</param>
        /// <returns></returns>
        public static string GetAttribute(XmlElement node, string name, string def = "")
        {
            // HasAttribute separates an absent attribute from one set to an empty string; the
            // empty one returns "" rather than def.
            if (node.HasAttribute(name))
            {
                return node.GetAttribute(name);
            }
            return def;
        }
        /// <summary>
        /// 字节数组转为xml
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static XmlElement BytesToXml(byte[] bytes)
        {
            return LoadXml(Encoding.UTF8.GetString(bytes));
        }
        public static string XmlToString(XmlElement xml)
        {
            // This returns the whole owner document's markup, including the declaration and any
            // siblings, not just this element.
            return xml.OwnerDocument.InnerXml;
        }
        public static string XmlToString(XmlDocument xml)
        {
            return xml.InnerXml;
        }
        public static byte[] XmlToBytes(XmlDocument xml)
        {
            return Encoding.UTF8.GetBytes(XmlToString(xml));
        }
        public static void SetNode(XmlElement parent, string appName, XmlNode app)
        {
            // app must belong to parent's document or AppendChild throws, and the new node becomes
            // the last child rather than taking the old node's position.
            RemoveNode(parent, appName);
            parent.AppendChild(app);
        }
    }
}
