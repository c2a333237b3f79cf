/*
 * Keeps a project's settings as attributes of a single config root element. The settings are
 * loaded from text or a miconfig.xml file and written back as the whole document. LoadConfig or
 * one of the Read methods must run first, because Get, Set, GetAll, ToString and SaveConfig all
 * dereference configNode and fail while it is null. A missing file or empty text gives a new,
 * empty config rather than an error.
 */
using System.Collections.Generic;
using MILibraryConfig;
using System.IO;
using System.Text;
using System.Xml;

/// <summary>
/// 项目配置
/// </summary>
public class SYS_Config
{
    /// <summary>
    /// The implicit constructor is public, so other instances besides this shared one can still be
    /// created.
    /// </summary>
    public static readonly SYS_Config instance = new SYS_Config();
    XmlElement configNode;
    public string text;
    public bool isLoad
    {
        get
        {
            // This is also false after loading text whose root is not named config, since
            // LoadXmlConfig returns null in that case.
            return configNode != null;
        }
    }
    public const string baiduUrl = "https://www.baidu.com";
    /// <summary>
    /// 加载读取配置
    /// </summary>
    /// <param name="text"></param>
    public void LoadConfig(string text)
    {
        // This keeps only the raw input; Set does not update this field.
        this.text = text;
        if (string.IsNullOrEmpty(text))
        {
            this.configNode = MIXml.CreateXmlConfig();
        }
        else
        {
            this.configNode = MIXml.LoadXmlConfig(text);
        }
    }
    public const string fileName = "miconfig.xml";
    /// <summary>
    /// 读取文件文本
    /// </summary>
    /// <param name="path"></param>
    public void ReadConfig(string path = SYS_Config.fileName)
    {
        string text = string.Empty;
        // A relative path, including the default file name, resolves against the process working
        // directory.
        if (File.Exists(path))
        {
            text = File.ReadAllText(path);
        }
        this.LoadConfig(text);
    }
    /// <summary>
    /// 以目录的方式读取配置
    /// </summary>
    /// <param name="dirPath"></param>
    public void ReadConfigByDir(string dirPath)
    {
        string path = Path.Combine(dirPath, SYS_Config.fileName);
        string text = string.Empty;
        if (File.Exists(path))
        {
            text = File.ReadAllText(path);
        }
        this.LoadConfig(text);
    }
    /// <summary>
    /// 获取字符串参数
    /// </summary>
    /// <param name="key"></param>
    /// <param name="defaultValue"></param>
    /// <returns></returns>
    public string Get(string key, string defaultValue = "")
    {
        string text = this.configNode.GetAttribute(key);
        // XmlElement.GetAttribute returns an empty string for an absent key, so an absent key and
        // key="" both give defaultValue.
        if (string.IsNullOrEmpty(text))
        {
            text = defaultValue;
        }
        return text;
    }
    /// <summary>
    /// 获取全部
    /// </summary>
    /// <returns></returns>
    public List<XmlAttribute> GetAll()
    {
        List<XmlAttribute> list = new List<XmlAttribute>();
        XmlAttributeCollection attrs = this.configNode.Attributes;
        // The list is new, but it holds the live attribute nodes, so changing an item's Value
        // changes the config.
        foreach (XmlAttribute item in attrs)
        {
            list.Add(item);
        }
        return list;
    }
    /// <summary>
    /// 设置
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public void Set(string key, string value)
    {
        // This overwrites an existing key or adds a new one, and nothing reaches disk until
        // SaveConfig runs.
        this.configNode.SetAttribute(key, value);
    }
    /// <summary>
    /// 转换为文本
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        return MIXml.XmlToString(this.configNode);
    }
    /// <summary>
    /// 保存到文件
    /// </summary>
    /// <param name="path"></param>
    public void SaveConfig(string path = SYS_Config.fileName)
    {
        // This replaces any existing file with the full document text, including the declaration
        // when the config was newly created.
        File.WriteAllText(path, this.ToString());
    }
    //************************************字符串处理
    public static byte[] StringToBytes(string text)
    {
        return Encoding.UTF8.GetBytes(text);
    }
    public static string BytesToString(byte[] bytes)
    {
        return Encoding.UTF8.GetString(bytes);
    }
}
