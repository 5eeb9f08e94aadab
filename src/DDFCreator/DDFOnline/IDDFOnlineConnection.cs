/*
 * Contract for a DDF server connection: connecting, moving between server folders, checking for
 * files and getting their size, and stream-based transfer. UploadFile or DownloadFile takes a
 * stream and a server file name, DoUpload or DoDownload returns a long, and processResponse gives
 * a DDF_HTMLResponse.ResponseState.
 */
using System;
using System.IO;
using DDFCreator.DDFOnline.HTML;
using DDFCreator.HelpClass;

namespace DDFCreator.DDFOnline
{
    /// <summary>
    /// Verbindung zum DDF-Server: Hochladen einer DDF und Herunterladen von Updates.
    /// </summary>
    public interface IDDFOnlineConnection
    {
        long BytesTotal { get; }
        long FileSize { get; }
        bool Connect();
        void Disconnect();
        bool isConnected();
        void ChangeDir(string Folder);
        bool fileOnServer(String FileName);
        void UploadFile(Stream InputStream, string ServerFileName);
        long DoUpload();
        DDF_HTMLResponse.ResponseState processResponse();
        void DownloadFile(Stream OutputStream, string ServerFileName);
        long DoDownload();
        long getFileSize(PathElement element);
    }
}
