/*
 * Checks SYS_Config, a shared singleton that keeps name/value settings, turns them into text, and
 * saves, reads and converts them to UTF-8 bytes. It also checks the MIXml static helpers, which
 * edit an XML tree, read child text as typed values with fallbacks, and round-trip XML through
 * strings and bytes. Every config test works on SYS_Config.instance, so each one first calls
 * LoadConfig("") to reset it to a loaded, empty state. Parallel runs are turned off for the whole
 * assembly, because the singletons are shared across test classes.
 */
using System.IO;
using System.Linq;
using System.Xml;
using MILibraryConfig;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MILibraryTests
{
    public class ConfigTests
    {
        [Fact]
        public void SettingsInMemory_SetGetAndReloadFromToString()
        {
            SYS_Config config = SYS_Config.instance;
            config.LoadConfig("");
            Assert.True(config.isLoad);
            Assert.Empty(config.GetAll());

            config.Set("name", "mi");
            // An empty value is stored, but Get treats it as missing and returns the default, as
            // the next lines show.
            config.Set("empty", "");
            Assert.Equal("mi", config.Get("name"));
            Assert.Equal("def", config.Get("empty", "def"));
            Assert.Equal("def", config.Get("missing", "def"));

            // Feeding ToString back into LoadConfig rebuilds the entries in insertion order, and
            // the empty value survives even though Get hides it.
            config.LoadConfig(config.ToString());
            Assert.Equal(new[] { "name=mi", "empty=" }, config.GetAll().Select(a => a.Name + "=" + a.Value));
        }

        [Fact]
        public void SettingsFile_SaveThenReadByPathAndByDir_MissingFileGivesEmptyConfig()
        {
            SYS_Config config = SYS_Config.instance;
            // The directory name is unique to this run, and the finally block deletes it with all
            // its contents.
            string dir = Directory.CreateTempSubdirectory().FullName;
            string path = Path.Combine(dir, SYS_Config.fileName);
            try
            {
                config.LoadConfig("");
                config.Set("key", "value");
                config.SaveConfig(path);

                // Clearing before each read proves the value came from the file and not from
                // memory.
                config.LoadConfig("");
                config.ReadConfig(path);
                Assert.Equal("value", config.Get("key"));
                config.LoadConfig("");
                config.ReadConfigByDir(dir);
                Assert.Equal("value", config.Get("key"));

                // A missing file neither throws nor keeps the earlier "key": it leaves a loaded
                // config with no entries.
                config.ReadConfigByDir(Path.Combine(dir, "missing"));
                Assert.True(config.isLoad);
                Assert.Empty(config.GetAll());
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void TextAndBytes_Utf8KeepsChineseWhole()
        {
            byte[] bytes = SYS_Config.StringToBytes("配置a");
            // Under UTF-8 each of the two Chinese characters takes 3 bytes and 'a' takes 1, so 3 +
            // 3 + 1 = 7.
            Assert.Equal(7, bytes.Length);
            Assert.Equal("配置a", SYS_Config.BytesToString(bytes));
        }

        [Fact]
        public void XmlTreeEditing_AddSelectRemoveReplaceAndAttributes()
        {
            XmlDocument doc = new XmlDocument();
            // Adding to a document with no root makes the new element the DocumentElement.
            XmlElement root = MIXml.AddNode(doc, "root");
            Assert.Same(doc.DocumentElement, root);

            XmlElement config = MIXml.CreateXmlConfig();
            Assert.Same(config, config.OwnerDocument.DocumentElement);
            Assert.Equal("config", config.Name);
            MIXml.SetNodeInnterText(config, "a", 1);
            // A null value is written as empty inner text, and "b" sits at child index 1 after
            // "a".
            MIXml.SetNodeInnterText(config, "b", null);
            Assert.Equal("1", MIXml.SelectSingleNode(config, "a").InnerText);
            Assert.Equal("", MIXml.GetNode(config, 1).InnerText);

            // Removing a name with no match leaves the children unchanged.
            MIXml.RemoveNode(config, "absent");
            Assert.Equal(2, config.ChildNodes.Count);
            MIXml.RemoveNode(config, "a");
            Assert.Equal("b", MIXml.GetNode(config, 0).Name);

            XmlElement b = config.OwnerDocument.CreateElement("b");
            b.InnerText = "new";
            // SetNode puts this exact instance in place of the existing "b" rather than adding a
            // second "b".
            MIXml.SetNode(config, "b", b);
            Assert.Same(b, MIXml.GetNode(config, 0));
            Assert.Equal(1, config.ChildNodes.Count);

            // Attribute values are written as text, so 5 reads back as "5".
            MIXml.SetAttribute(config, "n", 5);
            Assert.Equal("5", MIXml.GetAttribute(config, "n"));
            Assert.Equal("def", MIXml.GetAttribute(config, "missing", "def"));
        }

        [Fact]
        public void TypedReads_ParseOrFallBack()
        {
            XmlElement node = MIXml.LoadXml("<r><s>text</s><i>42</i><f>1.5</f><d>2.25</d><b>true</b><bad>x</bad></r>");
            Assert.Equal("text", MIXml.GetNodeInnerText(node, "s"));
            // The string read returns "" for a missing node, and a given default is only used when
            // the node is absent.
            Assert.Equal("", MIXml.GetNodeInnerText(node, "missing"));
            Assert.Equal("text", MIXml.GetNodeInnerText(node, "s", "flag"));
            // The overload follows the default's type (int, float, double or bool), and each
            // parses the node's text.
            Assert.Equal(42, MIXml.GetNodeInnerText(node, "i", 0));
            Assert.Equal(1.5f, MIXml.GetNodeInnerText(node, "f", 0f));
            Assert.Equal(2.25, MIXml.GetNodeInnerText(node, "d", 0d));
            Assert.True(MIXml.GetNodeInnerText(node, "b", false));
            // A custom parser gets the raw text: "42" becomes 42 * 2 = 84.
            Assert.Equal(84L, MIXml.GetNodeInnerText(node, "i", 0L, s => long.Parse(s) * 2));

            // Text that does not parse, here "x", gives back the supplied default for every typed
            // overload.
            Assert.Equal(0, MIXml.GetNodeInnerText(node, "bad", 0));
            Assert.Equal(0f, MIXml.GetNodeInnerText(node, "bad", 0f));
            Assert.Equal(0d, MIXml.GetNodeInnerText(node, "bad", 0d));
            Assert.False(MIXml.GetNodeInnerText(node, "bad", false));
        }

        [Fact]
        public void XmlAsTextAndBytes_RoundTrips()
        {
            XmlElement config = MIXml.LoadXmlConfig("<config a=\"1\"><item>配置</item></config>");
            Assert.Equal("1", config.GetAttribute("a"));
            string text = MIXml.XmlToString(config);
            // Serialising the root element or its document gives the same text.
            Assert.Equal(text, MIXml.XmlToString(config.OwnerDocument));

            // BytesToXml returns the root element, and the Chinese text survives the trip through
            // bytes.
            XmlElement back = MIXml.BytesToXml(MIXml.XmlToBytes(config.OwnerDocument));
            Assert.Equal(text, MIXml.XmlToString(back));
            Assert.Equal("配置", MIXml.GetXmlSelectSingleNode("config/item", back.OwnerDocument).InnerText);
        }
    }
}
