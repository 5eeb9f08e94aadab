/*
 * Moves files to and from a web server over HTTP in two phases. UploadFile builds a multipart POST
 * body in memory and opens the request stream. Each DoUpload call then sends up to 512 bytes until
 * it returns 0, after which processResponse reads the server reply through DDF_HTMLResponse.
 * DownloadFile opens a response stream for a file below the folder tracked by ChangeDir, and each
 * DoDownload call copies up to 512 bytes into the output stream. The step methods rely on the
 * stream and request fields that the setup calls fill, so a setup call must come first, and
 * Bytes_Total with file_size lets a caller show progress between steps.
 */
using System;
using System.Text;
using System.IO;
using System.Net;
using DDFCreator.Utils;
using DDFCreator.DDFOnline.HTML;

namespace DDFCreator.DDFOnline
{
    /// <summary>
    /// This class uses a http connection to download files from brisabexs server and upload them with a postrequest to a php skript
    /// </summary>
    public class DDF_HTTPControl:IDDFOnlineConnection
    {
        private const string BrisaBexServer = "http://www.ddfserver.example/ddfupload/";
        private const string BrisaBexServerPing = "www.ddfserver.example";
        private const string JoomlaURL = "http://www.ddfserver.example/joomla/index.php?option=com_ddfupload&lang=de_DE&task=doupload";
        /// <summary>
        /// Separates the parts of the multipart body; the Content-Type header and the body both use
        /// it, so they must stay equal.
        /// </summary>
        private const string cMultiPartBoundary = "----------------------7cf2a327f01ae";

        private DDF_HTMLResponse htmlResponse;
        private WebClient web = new WebClient();
        private SettingsSaveHelper save;
        

        private long Bytes_Total;
        /// <summary>
        /// Starts at 1, so dividing by FileSize before any transfer sets it does not divide by
        /// zero.
        /// </summary>
        private long file_size = 1;
        /// <summary>
        /// Path below BrisaBexServer, built by ChangeDir from segments that each end in '/', e.g.
        /// "a/b/"; Connect resets it to "".
        /// </summary>
        private string folderOffset = "";
        private Stream UploadStream, DownloadStream, webStream;
        private HttpWebRequest Request;


        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="language">a multilanguagehelper object to translate messages</param>
        /// <param name="newSave">a SettingsSaveHelper object to save/access settings</param>
        public DDF_HTTPControl(MultiLanguageHelper language, SettingsSaveHelper newSave)
        {
            htmlResponse = new DDF_HTMLResponse(language);
            this.save = newSave;
        }

        
        public long BytesTotal
        {
            get { return Bytes_Total; }
        }

        public long FileSize
        {
            get { return file_size; }
        }

        public void UploadFile(Stream InputStream, string ServerFileName)
        {
            if (isConnected())
            {
                Bytes_Total = 0;

                MemoryStream mem_stream = new MemoryStream();
                BinaryWriter writer = new BinaryWriter(mem_stream);

                this.Request = (HttpWebRequest)WebRequest.Create(JoomlaURL);
                this.Request.UserAgent = "DDFCreator DDF Upload Agent";
                this.Request.Timeout = 10000;
                this.Request.Method = "POST";
                this.Request.ContentType = "multipart/form-data; boundary=" + cMultiPartBoundary;
                
                // The whole input is read into memory because ContentLength has to be known before
                // GetRequestStream is called.
                byte[] input = new byte[InputStream.Length];
                InputStream.Read(input, 0, input.Length);

                String file_name = ServerFileName;

                // Part header: boundary line, form field "userfile" with the server file name,
                // then a blank line before the raw bytes, encoded with code page 1252.
                writer.Write(Encoding.GetEncoding(1252).GetBytes("--" + cMultiPartBoundary + "\r\nContent-Disposition: form-data; name=\"userfile\"; filename=\"" + file_name + "\"\r\n\r\n"));
                writer.Write(input);
                writer.Write(Encoding.GetEncoding(1252).GetBytes("\r\n"));
                writer.Write(Encoding.GetEncoding(1252).GetBytes("--" + cMultiPartBoundary + "\r\n"));
                writer.Flush();

                // Counts headers and boundaries too, so it equals the sum BytesTotal reaches once
                // DoUpload returns 0.
                file_size = mem_stream.Length;
                this.Request.ContentLength = mem_stream.Length;

                // Only opens the request stream; the bytes go out in later DoUpload calls.
                this.webStream = this.Request.GetRequestStream();

                // Rewinds so DoUpload reads the body from its first byte.
                mem_stream.Position = 0;

                this.UploadStream = mem_stream;
            }
            else
            {
                Connect();
                // Connect does not reach the server: without a connection the upload ends here
                if (!isConnected())
                    throw new WebException("DDF_HTTPControl, UploadFile: no connection");
                // Runs only after the check above passed, and the called method checks the
                // connection again.
                UploadFile(InputStream, ServerFileName);
            }
        }
        public void ReadResponse(Stream stream)
        {
            // Uses the request from the latest UploadFile, so it reads the answer to that upload.
            WebResponse response = this.Request.GetResponse();
            Stream Response_Stream = response.GetResponseStream();

            byte[] buffer = new byte[512];
            int bytes_read;

            while ((bytes_read = Response_Stream.Read(buffer, 0, buffer.Length)) > 0)
            {
                stream.Write(buffer, 0, bytes_read);
            }

            Response_Stream.Close();
        }

        public long DoUpload()
        {
            byte[] buffer = new byte[512];
            long total = 0;

            // Read may return fewer than 512 bytes, and only that count is written; e.g. a
            // 1200-byte body gives 512, 512, 176, then 0, and that 0 closes both streams.
            total = UploadStream.Read(buffer, 0, buffer.Length);
            Bytes_Total += total;

            if (total > 0)
                this.webStream.Write(buffer, 0, (Int32)total);
            else
            {
                UploadStream.Close();
                this.webStream.Close();
            }

            return total;
        }

        public void DownloadFile(Stream OutputStream, string ServerFileName)
        {
            // without an answer, or without a connection, there is no stream, and DoDownload reports -1
            this.webStream = null;
            if (isConnected())
            {
                Bytes_Total = 0;
                try
                {
                    // Base URL plus folderOffset plus name; after ChangeDir("x"), "f.ddf" resolves
                    // to the base followed by "x/f.ddf".
                    WebRequest req = WebRequest.Create(BrisaBexServer + folderOffset + ServerFileName);
                    req.Timeout = 1000;
                    try
                    {
                        WebResponse resp = req.GetResponse();
                        // WebResponse reports -1 here when the answer carries no length header.
                        this.file_size = resp.ContentLength;
                        this.webStream = resp.GetResponseStream();
                    }
                    catch
                    {
                        // If the first request fails, WebClient tries the same URL, and a
                        // file_size of 0 then marks the size as unknown.
                        this.webStream = web.OpenRead(BrisaBexServer + folderOffset + ServerFileName);
                        this.file_size = 0;
                    }

                }
                catch (Exception e)
                {
                    // Errors are only logged; if both attempts threw, webStream stays null.
                    Console.WriteLine("DDF_HTTPControl, DownloadFile: " +e.Message);
                }

                // Set even when opening failed, so DoDownload has a target.
                this.DownloadStream = OutputStream;
            }
            else
            {
                Connect();
                
                if (isConnected())
                    DownloadFile(OutputStream, ServerFileName);
            }
        }

        public long DoDownload()
        {
            try
            {
                byte[] buffer = new byte[512];
                long total = 0;
                // A count of 0 closes the source stream and is returned as is.
                total = this.webStream.Read(buffer, 0, buffer.Length);
                Bytes_Total += total;

                if (total > 0)
                    DownloadStream.Write(buffer, 0, (int)total);
                else
                    this.webStream.Close();


                return total;
            }
            catch(Exception e)
            {
                Console.WriteLine("DDF_HTTPControl, DoDownload: " + e.Message);
                return -1;
            }
        }

        /// <summary>
        /// Opens nothing: it only returns to the server root and reports true.
        /// </summary>
        public bool Connect()
        {
            this.folderOffset = "";
            return true;
        }

        public void Disconnect()
        {
            //empty
        }

        /// <summary>
        /// change dir on server
        /// </summary>
        /// <param name="Folder"></param>
        public void ChangeDir(string Folder)
        {
            // ".." drops the last segment through cdDotDot; any other name is appended with a
            // trailing slash.
            if (Folder.Equals(".."))
            {
                folderOffset = this.cdDotDot(folderOffset);
            }
            else
            {
                folderOffset += Folder + "/";
            }
        }
        /// <summary>
        /// uses the pinger class to exams if you are connected to the brisabex server
        /// </summary>
        /// <returns>true/false</returns>
        public bool isConnected()
        {
            //is ping is set to be disabled
            if (save.GetSetting("performConnectionTest").ToLower().Equals("false")) return true;

            // Pinger gets the host name, not the upload URL.
            Pinger pinger = new Pinger(BrisaBexServerPing, save);
            return pinger.ping();
        }

        public bool fileOnServer(String FileName)
        {
            // The file name is URL-escaped; FileExists parses the reply.
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create("http://www.ddfserver.example/joomla/index.php?option=com_ddfupload&task=checkexistance&filename=" + Uri.EscapeDataString(FileName));
            WebResponse response = httpWebRequest.GetResponse();
            
            bool exists = htmlResponse.FileExists(response.GetResponseStream());
            response.Close();
            
            return exists;
        }

        public long getFileSize(DDFCreator.HelpClass.PathElement element)
        {
            string f;
            // Sizes are looked up under "UPDATE/"; RelativeFolder "a" with file "b.ddf" gives the
            // base followed by "UPDATE/a/b.ddf". Any failure returns 0.
            if (element.RelativeFolder == "") f = "UPDATE/";
            else f = "UPDATE/" + element.RelativeFolder + "/";
            string uri = BrisaBexServer + f + element.getFileName();
            WebRequest req = WebRequest.Create(uri);
            req.Timeout = 1000;
            try
            {
                WebResponse resp = req.GetResponse();
                // This local hides the field, so FileSize is unchanged.
                long file_size = resp.ContentLength;
                resp.Close();
                return file_size;
            }
            catch
            {
                return 0;
            }
        }
        public DDF_HTMLResponse.ResponseState processResponse()
        {
            MemoryStream mem_stream = new MemoryStream();
            this.ReadResponse(mem_stream);
            // Rewinds so the parser reads the reply from the start.
            mem_stream.Position = 0;
            return htmlResponse.ReadProcessHTML(mem_stream);
        }

        private string cdDotDot(string folder)
        {
            // Starts at Length-2 to skip the trailing '/'. "a/b/" finds '/' at index 1 and returns
            // "a/"; "a/" and "" have no earlier '/' and return "".
            for (int i = folder.Length - 2; i >= 0; i--)
            {
                if (folder[i] == '/')
                {
                    return folder.Substring(0, i + 1);
                }
            }
            return "";
        }
    }
}
