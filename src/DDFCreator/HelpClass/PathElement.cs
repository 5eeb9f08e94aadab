using System;
using System.IO;

namespace DDFCreator.HelpClass
{
	public class PathElement
	{
				/// <summary>
		/// fileName of temporary saved file.
		/// </summary>
		private string fileName;
		/// <summary>
		/// Folder in the Structure of the original file.,
		/// </summary>
		private string Folder;

		private string FolderRelative;


		private byte[] elementSave;

		/// <summary>
		/// Constructor, build a PathElement.
		/// </summary>
		/// <param name="fileName">name of the temporary saved file</param>
		public PathElement(string fileName)
		{
			this.fileName = fileName;
			this.Folder = "";
		}


		/// <summary>
		/// Constructor, build a PathElement.
		/// </summary>
		/// <param name="fileName">name of the temporary saved file</param>
		/// <param name="Folder"> the Folder of the temporary File relative to the original file.</param>
		public PathElement(string fileName, string Folder)
		{
			this.fileName = fileName;
			this.Folder = Folder;
		}

        public PathElement(string fileName, string Folder, Stream s)
        {
            MemoryStream ms = new MemoryStream();
            
            this.fileName = fileName;
            this.Folder = Folder;
            byte[] bt = new byte[512];

            int bytesRead = 0;
            while ((bytesRead = s.Read(bt, 0, bt.Length)) > 0) ms.Write(bt, 0, bytesRead);

            this.elementSave = ms.ToArray(); 
        }

		public string RelativeFolder
		{
			get { return FolderRelative; }
			set { FolderRelative = value.ToUpper(); }
		}

		/// <summary>
		/// get the Name of the temporary saved file.
		/// </summary>
		/// <returns>the name as string</returns>
		public string getFileName(){
			return fileName;
		}

		public void DMXStyleCapitalise()
		{
			string fullPath = System.IO.Path.GetDirectoryName(fileName);
			string fileShort = System.IO.Path.GetFileName(fileName);

			string firstChar = fileShort[0].ToString().ToUpper();
			fileShort = firstChar + (fileShort.Substring(1)).ToLower();

			fullPath = fullPath + "\\" + fileShort;

			fileName = fullPath;  

		}



		/// <summary>
		/// get the Folder of the temporary saved file.
		/// </summary>
		/// <returns>the Folder as string</returns>
		public string getFolder()
		{
			return Folder;
		}

		/// <summary>
		/// get the Path relative to the original file assumption is that the original File is already saved.
		/// </summary>
		/// <returns>the Path as string</returns>
		public string getPath()
		{
			if (Folder != "")
			{
				return Folder + "\\" + Path.GetFileName(fileName);
			}
			else{
				return Path.GetFileName(fileName);
			}
		}

		public bool isXML{
			get{return String.Compare(Path.GetExtension(fileName), ".xml", true) == 0;}
		}

		public bool isValid
		{
			get { return Path.GetFileName(fileName).Equals("newDDF.xcq"); }
		}

		public bool isZIP
		{
			get { return String.Compare(Path.GetExtension(fileName), ".zip", true) == 0; }
		}

        public bool ElementSaveActiv
        {
            get { return this.elementSave != null; }
        }

        public byte[] ElementSave
        {
            get { return this.elementSave; }
        }
	}
	
}
