/*
 * Saves and loads objects as XML through XmlSerializer, with a plain pair using File.Create and
 * File.OpenRead and an Xbox pair opening with OpenOrCreate; both loaders read through a reader
 * that rejects DTDs.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace ShipGameData
{
    public class XML_IO
    {
        // Each stream is a using declaration, so it is closed also when (de)serializing throws.
        public static void SaveData(string Filename, object Data)
        {
            using Stream TextWriter = File.Create(Filename);
            // Built from the runtime type, so a derived object is written with its own members; a
            // null Data throws here, after the file was already created or emptied.
            XmlSerializer Serializer = new XmlSerializer(Data.GetType());
            Serializer.Serialize(TextWriter, Data);
            TextWriter.Close();
        }

        public static object LoadData(string FileName, Type DataType)
        {
            using Stream TextReader = File.OpenRead(FileName);
            XmlSerializer Serializer = new XmlSerializer(DataType);
            object NewData = Serializer.Deserialize(CreateSafeReader(TextReader));
            TextReader.Close();

            return NewData;
        }

        //Overload for XBOX
        public static void SaveData_XBOX(string Filename, object Data)
        {
            using Stream TextWriter = File.Open(Filename, FileMode.OpenOrCreate);
            XmlSerializer Serializer = new XmlSerializer(Data.GetType());
            Serializer.Serialize(TextWriter, Data);
            // OpenOrCreate does not truncate, so cutting at the write position drops leftover
            // bytes from a longer earlier save.
            TextWriter.SetLength(TextWriter.Position);
            TextWriter.Close();
        }

        //Overload for XBOX
        public static object LoadData_XBOX(string FileName, Type DataType)
        {
            using Stream TextReader = File.Open(FileName, FileMode.OpenOrCreate, FileAccess.Read);
            XmlSerializer Serializer = new XmlSerializer(DataType);
            object NewData = Serializer.Deserialize(CreateSafeReader(TextReader));
            TextReader.Close();

            return NewData;
        }

        //Reader that refuses DTDs and external entities
        private static XmlReader CreateSafeReader(Stream Input)
        {
            XmlReaderSettings Settings = new XmlReaderSettings();
            // A document with a DTD makes the reader throw XmlException, and the null resolver
            // stops it fetching external resources.
            Settings.DtdProcessing = DtdProcessing.Prohibit;
            Settings.XmlResolver = null;
            return XmlReader.Create(Input, Settings);
        }

    }
}
