using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DDFCreator.Utils;
using DDFCreator.OtherWindows;
using DDFCreator.HelpClass;
using DDFCreator.DDFOnline.HTML;
using System.Threading;
using System.IO;

namespace DDFCreator.DDFOnline{
	public class OnlineUtil {

		private const int messageWaitTime = 1500;
		public enum UploadState {Success = 1, FileExisting = 2, Error = 0};
		public enum DownloadState {Success = 1, Error = 0, NothingDownloaded = 2};
		public enum FileSelection {FilesSelected = 10, Abourt = 20, NoFiles = 30}
		private const int connectionRetries = 3;
		
		private SettingsSaveHelper save;
		private MultiLanguageHelper language;
		private ProgressMessage progress;
		private IDDFOnlineConnection connection;
		
		private int kpPerSek = 0;
		private long byteCount = 0;
		private Thread timerThread = null;
		private static bool threadRunBool = false;
		private string actualFileName = "";
		
		public OnlineUtil(SettingsSaveHelper newSave, MultiLanguageHelper newLang){
			this.save = newSave;
			this.language = newLang;
			this.connection = new DDF_HTTPControl(newLang, newSave);
		}
		
		private void setState(int state, int pbValue){
			switch (state){
				case 0: progress.MainText = "connectingToServer"; break;
				case 1: progress.MainText = "connectionEstablished";break;
				case 2: progress.MainText = "noConnectionPossible";break;
				case 3: progress.MainText = "checkingForDDFexisting"; break;
				case 4: progress.MainText = "ddfExisting"; break;
				case 5: progress.MainText = "serverError"; break;
				case 6: progress.MainText = "ddfTransfered"; break;
				case 7: progress.MainText = "connectionClosed"; break;
				case 8: progress.MainText = "uploadThanks"; break;
				case 9: progress.MainText = "noUpdatesTransfered"; break;
				case 10: progress.MainText = "updateTransfered"; break;
				case 11: progress.MainText = "updateTransferStart"; break;
				case 12: progress.MainText = "updateCanceled"; break;
				case 20: progress.MainText = "ddfTransfer"; progress.WorkingText = actualFileName; progress.NumberText = "wordProgress"; break;
				case 21: progress.MainText = "updateTransfer"; progress.WorkingText = actualFileName; progress.NumberText = "wordProgress"; break;
				default: break;
			}
			if (state < 20){
				progress.sleep(messageWaitTime);
			}
			progress.setProgressBar(pbValue);
			if (state >= 20){
				progress.progressBarRefresh("", ": " + pbValue + "%  " + kpPerSek + " KB/Sek.");
			} else {
				progress.hideLabels();
			}
		}
		
		private void newThread(){
			threadRunBool = false;
			Thread.Sleep(50);
			if (timerThread != null){
				try{
					timerThread.Abort();
				}catch {}
			}
			timerThread = new Thread(threadRun);
			timerThread.Name = "Speed Meter Thread";
			threadRunBool = true;
		}
		
		/* Start the connection to the server und the progessbar window*/
		private bool startSequence(String Headline){
			progress = new ProgressMessage(language, Headline);
			language.TranslateAllControlls(progress);
			progress.setProgressBarMax(100);
			int tryRetry = 0;
			do{
				progress.Show();
				setState(0, 0);
				connection.Connect();
				tryRetry++;
				if (connection.isConnected()){
					setState(1, 0);
					return true;
				} else {
					setState(2, 0);
					if (tryRetry < connectionRetries){ continue; }
					progress.Close();
					return false;
				}
			}while (true);
		}
		
		/* End the upload connection und the progessbar window*/
		private void endSequenceDDFUpload(){
			setState(6, 0);
			setState(7, 0);
			connection.Disconnect();
			setState(8, 0);
			progress.Close();
		}
		
		/* End the update connection und the progessbar window*/
		private void endSequenceUpdate(int counter){
			if (counter == 0){
				setState(9, 0);
			} else if (counter > 0){
				setState(10, 0);
			}else{
				setState(12, 0);
			}
			connection.Disconnect();
			setState(7, 0);
			progress.Close();
		}
		
		/* Little helper to upload a single file in a MemoryStream or FileStream
		 * Starts, Uploads and Ends the connection.
		 * Mainly used to upload a custom CSS and XSLT file to an generated ddf file*/
		public UploadState Upload(string filename, Stream fileStream){
			if (startSequence("uploadHeadline")){
				UploadState erg = UploadFile(filename, fileStream);
				if (erg == UploadState.Success){
					endSequenceDDFUpload();
					return UploadState.Success;
				}else {
					connection.Disconnect();
					setState(7, 0);
					progress.Close();
					return UploadState.Error;
				}
			}else{
				if (connection.isConnected()){
					connection.Disconnect();
				}
				return UploadState.Error;
			}
		}
		
		/* Transfers a whole ddf with all required files to the ddf-online*/
		public UploadState Upload(List<PathElement> fileNames, XMLUtil ddf, ElementUtil elem){
			if (startSequence("uploadHeadline")){
				bool erg = true;
				MemoryStream xml = new MemoryStream();
				ddf.saveDDF(xml);
				xml.Position = 0;
				erg &= UploadFile(Path.ChangeExtension(Path.GetFileName(elem.ActualPath), ".xml"), xml) == UploadState.Success;
				foreach (PathElement pE in fileNames){
					using (Stream fileS = pE.ElementSaveActiv ? (Stream)new MemoryStream(pE.ElementSave) : File.OpenRead(pE.getFileName())){
						erg &= UploadFile(pE.getFileName(), fileS) == UploadState.Success;
					}
				}
				if (erg){
					endSequenceDDFUpload();
				}else{
					progress.Close();
				}
				if (connection.isConnected()){
					connection.Disconnect();
				}
				if (erg){
					return UploadState.Success;
				}else{
					return UploadState.Error;
				}
			}else{
				if (connection.isConnected()){
					connection.Disconnect();
				}
				
				return UploadState.Error;
			}
		}
		
		/* Uploads one single file. Also check if the file already exists on the ddf server.
		 * Then the user can decide to upload or not to upload.*/
		private UploadState UploadFile(string FileName, Stream UploadStream){
			newThread();
			if (connection.isConnected()){
				setState(3, 0);
				
				UploadState erg;
				// the existence check may fail like the upload itself: a server error
				try{
					erg = CheckAndOpenUpload(FileName, true, UploadStream);
				}catch(System.Net.WebException ex){
					Console.WriteLine("OnlineUtil, UploadFile: " + ex.Message);
					erg = UploadState.Error;
				}
				if (erg == UploadState.FileExisting){
					setState(4, 0);
					connection.Disconnect();
					progress.Close();
					return UploadState.FileExisting;
				}else if (erg == UploadState.Error){
					setState(5, 0);
					connection.Disconnect();
					progress.Close();
					return UploadState.Error;
				}else{
					timerThread.Start();
					long count;
					//Send blocks to the server. Refresh the Label and Progressbar
					do{
						System.Windows.Forms.Application.DoEvents();
						count = connection.DoUpload();
						if (count == -1){
							return UploadState.Error;
						}
						Interlocked.Add(ref byteCount, count);
						int pbValue = 0;
						if (connection.FileSize > 0){
							pbValue = (int)((connection.BytesTotal*100)/connection.FileSize);
						}
						setState(20, pbValue);
					}while (count > 0);
					threadRunBool = false;
					
					//Process and return the error/success message from the ddf server
					// a server that gives no answer is an upload error, like a failed existence check
					DDF_HTMLResponse.ResponseState response;
					try{
						response = connection.processResponse();
					}catch(System.Net.WebException ex){
						Console.WriteLine("OnlineUtil, UploadFile: " + ex.Message);
						response = DDF_HTMLResponse.ResponseState.Error;
					}
					if (DDF_HTMLResponse.ResponseState.Success == response){
						return UploadState.Success;
					}else{
						return UploadState.Error;
					}
				}
			}else return UploadState.Error;
		}
		
		/* Upload just starts. The string is formated an checked if file exists on the ddf server*/
		UploadState CheckAndOpenUpload(string fileName, bool convert, Stream FileStream){
			string file = Path.GetFileName(fileName);
			if (convert){
				file = file.Replace(" ","_");
			}
			//Upload starts, when file doesn't exist
			if (!connection.fileOnServer(file)){
				try{
					connection.UploadFile(FileStream, file);
					actualFileName = file;
					return UploadState.Success;
				}catch(Exception ex){
					Console.WriteLine("OnlineUtil, CheckAndOpenUpload: " + ex.Message);
					return UploadState.Error;
				}
			}else{
				//When the file already exist -> User can decide to upload it with a numbered name
				if (DialogResult.Yes == MessageBox.Show(language.GetTranslation("messageBoxFileExisting"), language.GetTranslation("messageBoxInformation"), 
				                                  MessageBoxButtons.YesNo, MessageBoxIcon.Information)){
					int number = 1;
					string fileNameWE = Path.GetFileNameWithoutExtension(file);
					string fileExt = Path.GetExtension(file);
					do{
						if (number < 6 || DialogResult.Yes == MessageBox.Show(language.GetTranslation("messageBoxFileExisting"), language.GetTranslation("messageBoxInformation"), 
				                                  MessageBoxButtons.YesNo, MessageBoxIcon.Information)){
							file = fileNameWE + "_" + number + fileExt;
							number++;
						}else{
							return UploadState.FileExisting;
						}
					}while (connection.fileOnServer(file));
					return CheckAndOpenUpload(file, false, FileStream);
				}else{
					return UploadState.FileExisting;
				}
			}
		}
		
		/* Download a single file and write it to inputstream*/
		private DownloadState DownloadFile(string FileName, Stream InputStream){
			newThread();
			if (connection.isConnected()){
				connection.DownloadFile(InputStream, FileName);
				actualFileName = FileName;
				timerThread.Start();
				long count;
				do{
					System.Windows.Forms.Application.DoEvents();
					count = connection.DoDownload();
					if (count == -1){
						return DownloadState.Error;
					}
					Interlocked.Add(ref byteCount, count);
					int pbValue = 0;
					if (connection.FileSize > 0){
						pbValue = (int)((connection.BytesTotal*100)/connection.FileSize);
					}
					setState(21, pbValue);
				}while (count > 0);
				threadRunBool = false;
				return DownloadState.Success;
			}else return DownloadState.Error;
		}
		
		/* Updater for the ddfe.exe through ddf-online.
		 * Checks the version info, compare them and then show a list if there are new files to download.
		 * After the file selection, the download starts.*/
		public OnlineUtil.DownloadState ddfeUpdate(){
			if (startSequence("ddfeUpdateHeadline")){
				
				setState(11, 0);
				bool erg = true;
				int counter = 0;
				long count = 0;
				
				//Change to the UPDATE directory to get the version.upd file 
				connection.ChangeDir("UPDATE");
				MemoryStream upd = new MemoryStream();
				connection.DownloadFile(upd, "version.upd");
				
				do{
					System.Windows.Forms.Application.DoEvents();
					count = connection.DoDownload();
					if (count == -1){
						UpdateError();
						return DownloadState.Error;
					}
				}while (count > 0);
				
				//calls the method to load the version.upd from the ddf server. If it fails the updater is canceled
				upd.Position = 0;
				if (!save.loadVersionFile(upd)){
					UpdateError();
					return DownloadState.Error;
				}else{
					List<string> selectedFiles = new List<string>();
					FileSelection state = showFilesList(selectedFiles);
					if (state.Equals(FileSelection.FilesSelected)){
						foreach (PathElement paE in save.FilesToUpdate()){
							if (selectedFiles.Contains(paE.getFileName())){
								// the local file is only replaced once the download is complete
								MemoryStream fileS = new MemoryStream();
								string target;
								if (paE.getFileName().Equals(ElementUtil.applicationName)){
									target = paE.getFolder() + "\\" + ElementUtil.updateApplicationName;
								}else{
									target = paE.getPath();
								} 
								erg &= DownloadFile(paE.getFileName(), fileS) == DownloadState.Success;
								if (erg){
									File.WriteAllBytes(target, fileS.ToArray());
									save.updateVersion(paE.getFileName());
								}
								fileS.Close();
								counter++;
							}
						}
						this.connection.ChangeDir("LANGUAGE");
						foreach (PathElement paE in save.FilesToUpdate("Language")){
							if (selectedFiles.Contains(paE.getFileName())){
								MemoryStream fileS = new MemoryStream();
								erg &= DownloadFile(paE.getFileName(), fileS) == DownloadState.Success;
								if (erg){
									File.WriteAllBytes(paE.getPath(), fileS.ToArray());
									save.updateVersion(paE.getFileName());
								}
								fileS.Close();
								counter++;
							}
						}
					}else if (state.Equals(FileSelection.NoFiles)){
						counter = 0;
					}else{
						counter = -1;
					}
					if (erg){
						endSequenceUpdate(counter);
					}else{
						UpdateError();
					}
					
					if (connection.isConnected()){
						connection.Disconnect();
					}
					
					//Return the presomorted error code
					if (erg && counter > 0){
						return DownloadState.Success;
					}else if (counter == 0){
						return DownloadState.NothingDownloaded;
					}else{
						return DownloadState.Error;
					}
				}
			}else return DownloadState.Error;
		}
		
		/* Opens the progressbar window in errorstate*/
		void UpdateError(){
			if (connection.isConnected()){
				connection.Disconnect();
			}
			setState(5, 0);
			progress.Close();
		}
		
		/* Shows a list with all files provided _> files can't be updated, when the version date on the ddf server is not identically to the local version date*/
		FileSelection showFilesList(List<string> toD){
			List<PathElement> old = save.getAllUpdates();
			if (old.Count == 0){
				return FileSelection.NoFiles;
			}else{
				FilesList fl = new FilesList(old, connection, save);
				language.TranslateAllControlls(fl);
				fl.ShowDialog();
				toD.AddRange(fl.filesToDownload);
				return fl.state;
			}
		}
		
		/* Updates the actual download speed each second*/
		void threadRun(){
			try{
				while (threadRunBool) {
					Thread.Sleep(1000);
					processKBSek();
				}
			}catch (Exception ex) {
				Console.WriteLine("OnlineUtil, threadRun: " + ex.Message);
			}
		}
		
		public void ExitThread(){
			threadRunBool = false;
			Thread.Sleep(50);
			if (timerThread != null){
				try{
					timerThread.Abort();
				}catch{}
			}
			timerThread = null;
		}
		
		void processKBSek(){
			// the transfer adds to the counter on the UI thread meanwhile
			this.kpPerSek = (int) (Interlocked.Exchange(ref byteCount, 0) / 1024);
		}
	}
}
