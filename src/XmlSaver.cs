/*
 * Turns objects into plain UTF-8 XML text and back with XmlSerializer, and reads and writes that text as files.
 */
using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;

public class XmlSaver
{
    public string SerializeObject(object p_object, Type p_type)
    {
        MemoryStream stream = new MemoryStream();
        // UTF8Encoding(false) writes no byte-order mark, so the string does not begin with U+FEFF.
        // Disposing the writer flushes it before ToArray, which still works on the closed stream.
        using (StreamWriter writer = new StreamWriter(stream, new UTF8Encoding(false)))
        {
            new XmlSerializer(p_type).Serialize(writer, p_object);
        }
        return Encoding.UTF8.GetString(stream.ToArray());
    }

    public object DeserializeObject(string p_xml, Type p_type)
    {
        using (StringReader reader = new StringReader(p_xml))
        {
            return new XmlSerializer(p_type).Deserialize(reader);
        }
    }

    public void CreateXML(string p_path, string p_xml)
    {
        // Missing folders are created first. WriteAllText then replaces any existing file, writing
        // UTF-8 without a byte-order mark.
        Directory.CreateDirectory(Path.GetDirectoryName(p_path));
        File.WriteAllText(p_path, p_xml);
    }

    public string LoadXML(string p_path)
    {
        // This throws when the file is missing; hasFile checks for that first.
        return File.ReadAllText(p_path);
    }

    public bool hasFile(string p_path)
    {
        return File.Exists(p_path);
    }
}
