/*
 * Holds one shared static manager for each settings table and loads them all, and turns a bundled
 * XML text resource into a list of objects. Load<T> takes the last dot-separated part of T's type
 * name, reads the resource "Config/<name>", and keeps only root children whose element name equals
 * that name. For each such row, it fills every public field of T that matches an attribute by
 * name, parsing int, float, string or long; fields of other types keep their defaults. If any
 * field in a row fails to parse, the error is logged and only that row is dropped.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using System.Xml.XPath;
using UnityEngine;
namespace WelneLor
{
    public class ConfigLoadManager : MonoBehaviour
    {
        /// <summary>
        /// Static instances shared by the whole game; LoadLocalConfig fills them in the order they
        /// are declared here.
        /// </summary>
        public static PlayerConfigManager playerConfig=new PlayerConfigManager();
        public static LevelConfigManager levelConfig=new LevelConfigManager();
        public static GoldConfigManager goldConfig=new GoldConfigManager();
        public static armsConfigManager armsConfigM=new armsConfigManager();
        public static limitConfigManager limitConfigM=new limitConfigManager();
        public static StringConfigManager stringConfig=new StringConfigManager();
        public ConfigLoadManager()
        {

        }
        public static bool InitConfig()
        {
                try
                {
                    return true;
                }
                catch
                {
                    return false;
                }
        }

       
        /// <summary>
        /// 读取本地CSV配置文件
        /// </summary>
        public static void LoadLocalConfig()
        {
            //加载本地配置文件
            playerConfig.LoadData();
            levelConfig.LoadData();
            goldConfig.LoadData();
            armsConfigM.LoadData();
            limitConfigM.LoadData();
            stringConfig.LoadData();
        }
         /// <summary>
        /// 加载配置文件到List队列
        /// </summary>
         public static List<T> Load<T>() where T : new()
        {
            //解析配置数据类型
            string[] strTypeAry=typeof(T).ToString().Split('.');
            // For a type WelneLor.Foo this gives "Foo", which names both the resource file and each
            // row element.
            string strType=strTypeAry[strTypeAry.Length-1];
            
            //加载本地配置文件到Xml对象
            XmlDocument doc = new XmlDocument();
            // With no resolver, external references in the XML, such as DTDs, are not fetched.
            doc.XmlResolver = null;
            try
            {
                // The path is relative to a Resources folder, with the file extension left off.
                TextAsset ta = (TextAsset)Resources.Load("Config/" + strType, typeof(TextAsset));
                doc.LoadXml(ta.text);
            }catch
            {
                Debug.LogError("------读取"+strType+"配置文件错误------>");
            }
            
            XmlNode root = doc.DocumentElement;
            if (root == null)
            {
                return new List<T>();
            }
            XmlNodeList list = root.ChildNodes;

            //创建读取器对象
            List<T> datas = new List<T>();
            #region 读取XML文件数据
            foreach (XmlNode node in list)
            {
                //跳过注释行数据
                if (node.Name!=strType)
                {
                    // Comments and elements with other names are skipped, so each file can hold
                    // notes alongside its rows.
                    continue;
                }

                //从xml读取的字段，还原成各个类对象的字段
                T data = new T();
                System.Type type = data.GetType();
                // Called with no arguments, GetFields returns only public fields.
                FieldInfo[] infos = type.GetFields();
                string xmlRootName = string.Empty;
                //处理字段
                try
                {
                    foreach (FieldInfo info in infos)
                    {
                        XmlAttribute atr = node.Attributes[info.Name];
                        string atrValue = atr != null ? atr.Value : null;
                        // A missing attribute leaves the field as T's constructor set it, and is
                        // logged as a normal message rather than an error.
                        if(atrValue==null)
                        {
                            Debug.Log("the field ["+info.Name+"] is null !!!");
                            continue;
                        }
                        //类型判断
                        if (info.FieldType == typeof(int))
                        {
                            info.SetValue(data, int.Parse(atrValue));
                        }
                        else if (info.FieldType == typeof(float))
                        {
                            // The tables write decimals with a dot, whatever the device's culture.
                            info.SetValue(data, float.Parse(atrValue, System.Globalization.CultureInfo.InvariantCulture));
                        }
                        else if (info.FieldType == typeof(string))
                        {
                            info.SetValue(data, atrValue);
                        }
                        else if (info.FieldType == typeof(long))
                        {
                            info.SetValue(data,long.Parse(atrValue));
                        }
                    }

                    //加入到矩阵中
                    datas.Add(data);
                }
                catch (System.Exception e)
                {
                    Debug.LogError("--------------->" + strType + " error<---------------");
					Debug.LogError(e.Message);
                    Debug.LogError(xmlRootName);

                    // The row is dropped even if some of its fields were already set; other rows
                    // still load.
                    continue;
                }

            }

            // Rows keep their document order, and the list is empty if no element matched.
            return datas;

            #endregion
        }
    }
}
