using System;
using System.IO;
using DDFCreator.Utils;
using System.Windows.Forms;

namespace DDFCreator.DDFOnline.HTML
{
    /// <summary>
    /// This class is for responses from the joomla server which has a up/download function
    /// uses a HTMLParser to extract messages from the response doc
    /// First Element in error messages are normaly to indicate in which upload category it failed
    /// </summary>
    public class DDF_HTMLResponse
    {
        public enum ResponseState
        {
            Success = 12,
            Error = 22
        }
        private MultiLanguageHelper language;

        public DDF_HTMLResponse(MultiLanguageHelper newlanguage)
        {
            this.language = newlanguage;
        }

        public ResponseState ReadProcessHTML(Stream stream)
        {
            string[] messages = parseHTML(stream);

            if (messages == null)
            {
                return ResponseState.Error;
            }
            if (messages.Length == 1 && messages[0].Equals("SUCCESSFUL"))
            {
                return ResponseState.Success;
            }

            for (int i = 1; i < messages.Length; i++)
            {
                messages[i] = messages[i].Replace("&ouml;", "ö");
                messages[i] = messages[i].Replace("&auml;", "ä");
                messages[i] = messages[i].Replace("&uuml;", "ü");
            }

            string message = "";

            for (int i = 1; i < messages.Length; i++)
            {
                message += messages[i]+"\n";
            }

            MessageBox.Show(message, language.GetTranslation("wordError"), MessageBoxButtons.OK, MessageBoxIcon.Error);

            return ResponseState.Error;
        }
        /// <summary>
        /// reads the respose and exams if a file exists returns true or false
        /// </summary>
        /// <param name="stream">response from Joomla Script</param>
        /// <returns>returns true or false</returns>
        public bool FileExists(Stream stream)
        {
            string[] messages = parseHTML(stream);
            if (messages == null || messages.Length == 0)
            {
                return false;
            }
            return messages[0].Equals("1");
        }
        /// <summary>
        /// extracts code for our script from the source
        /// messages are encapsulated in an HTML comment that starts with "STATUS: "
        /// and are separated by '|'
        /// </summary>
        /// <param name="stream"></param>
        /// <returns>array with strings</returns>
        private string[] parseHTML(Stream stream)
        {
            //to stop a exeption in the file exist case, when the joomal code never gets checked, source is wrapped in try-catch
            try
            {
                StreamReader reader = new StreamReader(stream);
                String content = reader.ReadToEnd();
                reader.Close();

                string seperator = "<!-- STATUS: ";

                int startindex = content.IndexOf(seperator);
                int endindex = content.IndexOf(" -->", startindex);
                string output = content.Substring(startindex + seperator.Length, endindex - startindex - seperator.Length).Replace("\"", "");
                char[] charToTrim = { '|' };
                output = output.TrimEnd(charToTrim);
                output = output.TrimStart(charToTrim);
                string[] o = output.Split(charToTrim);
                return o;
            }
            catch 
            {
                return null;
            }
        }
    }
}
