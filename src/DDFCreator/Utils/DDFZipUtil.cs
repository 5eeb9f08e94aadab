/*
 * Packs the current document and its referenced files into a zip archive, and reads such archives
 * back. Writing serializes the XMLUtil into memory as the first entry. That entry is named after
 * the ElementUtil's ActualPath with an xml ending. Each PathElement is then added, either from
 * disk or from its in-memory bytes, and the path overload reopens and tests the result. Loading
 * copies the archive into memory, keeps it in zip and accepts it only when exactly one entry is
 * XML; that entry becomes xml. setElementUtil must be called before generating or calling
 * loadImage, since both use elem.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using DDFCreator.OtherWindows;
using System.Windows.Forms;
using DDFCreator.Controls;

using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Checksum;

using DDFCreator.HelpClass;

namespace DDFCreator.Utils
{
    public class DDFZipUtil
    {
        private XMLUtil ddf;
        private ElementUtil elem;
        private SettingsSaveHelper save;
        /// <summary>
        /// The archive opened by loadZipFile, held over a memory copy of the file; null when no
        /// valid archive is loaded.
        /// </summary>
        private ZipFile zip;
        /// <summary>
        /// The single XML entry of zip, chosen by isValidDDFZip; zipLoaded is true only while both
        /// this and zip are set.
        /// </summary>
        private ZipEntry xml;

        public DDFZipUtil(XMLUtil newDDF, SettingsSaveHelper newSave) 
        {
            ddf = newDDF;
            save = newSave;
        }

        public void setElementUtil(ElementUtil newElem)
        {
            elem = newElem;

        }

        public bool zipLoaded
        {
            get
            {
                return zip != null && xml != null;
            }
        }

        #region create Zip File

        public bool generateZipFile(List<PathElement> fileNames, string path)
        {
            try
            {
                // File.Create overwrites an existing file at path; the finally block closes the
                // stream even when writing throws, so the file can be reopened for the test below.
                FileStream fs = File.Create(path);

                // ein Fehler beim Schreiben kommt bis hierher und gibt false
                try { generateZipFile(fileNames, fs); }
                finally { fs.Close(); }

                // TestArchive(true) also reads and checks the entry data, so an archive that fails
                // the check is deleted rather than left on disk.
                ZipFile test = new ZipFile(path);
                bool erg = test.TestArchive(true);
                test.Close();

                if (!erg)
                {
                    File.Delete(path);
                }

                return erg;

            }
            catch (System.Exception exc)
            {
                // Any failure, including one rethrown by the stream overload, is logged to the
                // console and reported as false.
                Console.WriteLine("DDFZipUtil, gernateZipFile:" + exc.Message);
                return false;
            }
        }

        public void generateZipFile(List<PathElement> fileNames, Stream stream)
        {
            try
            {
                Crc32 crc = new Crc32();
                ZipOutputStream s = new ZipOutputStream(stream);
                // With IsStreamOwner false, Finish and Close leave the caller's stream open;
                // generateZipFile(path) closes it itself.
                s.IsStreamOwner = false;
                s.SetLevel(6);

                // The XML entry name is ActualPath with its last three characters replaced; for
                // example "C:\Docs\Device.abc" becomes "Device.xml" after Path.GetFileName. An
                // empty ActualPath makes Substring throw.
                string xmlName = elem.ActualPath;
                xmlName = xmlName.Substring(0,xmlName.Length-3);
                xmlName += "xml";

                MemoryStream ms = new MemoryStream();
                // The document is written to memory and rewound, so writeFileToZip reads it from
                // the start as the first entry.
                ddf.saveDDF(ms);
                ms.Position = 0;
                writeFileToZip(ms, Path.GetFileName(xmlName), crc, s);

                foreach(PathElement m in fileNames){
                    writeFileToZip(m, crc, s);
                }

                s.Finish();
                s.Close();
            }
            catch (System.Exception exc)
            {
                Console.WriteLine("DDFZipUtil, gernateZipFile (Stream):"+exc.Message);
                throw;
            }
        }

        private void writeFileToZip(PathElement e, Crc32 crc, ZipOutputStream s)
        {
            try
            {
                Stream fs;

                // Content held in ElementSave is packed from that byte array, otherwise the file
                // named by getFileName is read; either way the entry is named by getPath.
                if (!e.ElementSaveActiv)
                    fs = File.OpenRead(e.getFileName());
                else
                    fs = new MemoryStream(e.ElementSave);

                writeFileToZip(fs, e.getPath(), crc, s);
            }
            catch (System.Exception exc)
            {
                Console.WriteLine("DDFZipUtil, writeFileToZip: "+exc.Message);
                throw;
            }
        }

        private void writeFileToZip(Stream fs, string zipEntry, Crc32 crc, ZipOutputStream s)
        {
            try
            {
                // The whole source is read into one buffer, so Size and the CRC can be set on the
                // entry before PutNextEntry.
                byte[] buffer = new byte[fs.Length];

                fs.Read(buffer, 0, buffer.Length);

                ZipEntry entry = new ZipEntry(zipEntry);
                entry.DateTime = System.DateTime.Now;
                entry.Size = fs.Length;
                // The source stream is closed here, so callers hand it over and must not use it
                // afterwards.
                fs.Close();
                // The shared Crc32 is reset for each entry, so each CRC covers only this buffer.
                crc.Reset();
                crc.Update(buffer);
                entry.Crc = crc.Value;

                s.PutNextEntry(entry);
                s.Write(buffer, 0, buffer.Length);
            }
            catch (System.Exception exc)
            {
                Console.WriteLine("DDFZipUtil, writeFileToZip (Stream) "+exc.Message);
                throw;
            }
        }
        #endregion

        #region load Zip File
        public void loadZipFile(string fileName)
        {
            FileStream fs = File.OpenRead(fileName);

            // The file is copied into a MemoryStream and the FileStream is closed, so the loaded
            // archive does not keep the file open.
            byte[] b = new byte[fs.Length];
            fs.Read(b, 0, b.Length);
            fs.Close();

            MemoryStream ms = new MemoryStream();
            ms.Write(b, 0, b.Length);
            ms.Position = 0;

            // ein vorher geladenes Archiv wird geschlossen, sein XML-Eintrag gilt nicht mehr
            reset();
            zip = new ZipFile(ms);
            // An invalid archive leaves zip null again, so zipLoaded stays false.
            if(!isValidDDFZip()){
                reset();
            }
        }

        public void reset()
        {
            if (zip != null)
            {
                zip.Close();
            }
            zip = null;
            xml = null;
        }

        public Stream getZipFileStream(string fileInZip)
        {
            if (zip == null)
            {
                return null;
            }

            // Only the file-name part is compared, case-insensitively, and the first match wins;
            // for example entry "img/Logo.PNG" matches "logo.png".
            foreach (ZipEntry e in zip)
            {   
                if (String.Compare(Path.GetFileName(e.Name), fileInZip, true) == 0)
                {
                    return zip.GetInputStream(e);
                }

            }

            return null;
        }

        public Stream getXMLStream()
        {
            if (xml == null)
            {
                return null;
            }
            return getZipFileStream(Path.GetFileName(xml.Name));
        }

        private bool isValidDDFZip()
        {
            
            // A second XML entry rejects the archive at once; no XML entry leaves xml null and
            // returns false.
            foreach(ZipEntry e in zip){
                if(new PathElement(e.Name).isXML){
                    if(xml == null){
                        xml = e;
                    }else{
                        reset();
                        return false;
                    }
                }
            }

            return !(xml == null);
        }

        /// <summary>
        /// Lädt ein Bild aus der geladenen ZIP-Datei, sonst aus filePath, und meldet es dem
        /// ElementUtil, damit es mit der DDF gespeichert wird.
        /// </summary>
        public System.Drawing.Bitmap loadImage(string fileName, string filePath, string folder)
        {
            Stream fs;
            PathElement path;
            // Two streams are opened for the same entry: readImage consumes and closes the first,
            // and the second goes to the PathElement and is closed once its constructor returns.
            if (zipLoaded && hasFileInZip(fileName))
            {
                fs = getZipFileStream(fileName);
                Stream fsForPath = getZipFileStream(fileName);
                path = new PathElement(filePath, folder, fsForPath);
                fsForPath.Close();
            }
            else
            {
                fs = File.OpenRead(filePath);
                path = new PathElement(filePath, folder);
            }
            System.Drawing.Bitmap image = readImage(fs);
            // The path is recorded in elem's list, which ignores a file name already present.
            elem.addPath(path);
            return image;
        }

        /// <summary>
        /// Liest ein Bild aus dem Stream und schließt ihn, auch wenn er kein Bild enthält. Zurück
        /// kommt eine Kopie, da GDI+ den Stream eines Bitmaps sonst offen braucht.
        /// </summary>
        public static System.Drawing.Bitmap readImage(Stream stream)
        {
            using (stream)
            using (System.Drawing.Bitmap streamImage = new System.Drawing.Bitmap(stream))
                return new System.Drawing.Bitmap(streamImage);
        }

        /// <summary>
        /// Uses the same name rule as getZipFileStream, so true here means getZipFileStream will
        /// find an entry.
        /// </summary>
        public bool hasFileInZip(string fileName)
        {
            if (zip == null)
            {
                return false;
            }

            foreach (ZipEntry e in zip)
            {
                if (String.Compare(Path.GetFileName(e.Name), fileName, true) == 0)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
    }
}
