/*
 * Keeps a custom spell-check word list as a UTF-8 text file, one word per line, named from
 * Language and CustomAppendix. ReadWord serves the words from an in-memory copy loaded on first
 * use, while AddWord appends to the file itself.
 */
using System.Text;
using System.IO;
using Telerik.Web.UI.Dictionaries;

namespace BridaNix.MRS.HelperClasses.Providers
{
    public class CustomDictionarySource : ICustomDictionarySource
    {
        private TextReader _dictionaryReader;

        private TextReader DictionaryReader
        {
            get
            {
                // The file is read once into a StringReader, so the file handle is released right
                // away and later reads come from memory; words appended afterward are not in this
                // copy.
                if (_dictionaryReader == null)
                {
                    using (TextReader dictionaryReader = CreateReaderForFile(GetCustomDictionaryPath()))
                    {
                        string dictionaryStr = dictionaryReader.ReadToEnd();
                        _dictionaryReader = new StringReader(dictionaryStr);
                        dictionaryReader.Close();
                    }
                }
                return _dictionaryReader;
            }
        }

        public void AddWord(string word)
        {
            // Opening in append mode creates the file if it does not exist yet.
            using (StreamWriter writer = new StreamWriter(GetCustomDictionaryPath(), true))
            {
                writer.WriteLine(word);
                writer.Close();
            }
        }

        public string CustomAppendix { get; set; }

        public string DictionaryPath { get; set; }

        public string Language { get; set; }

        public string ReadWord()
        {
            string word = DictionaryReader.ReadLine();
            if (word == null)
            {
                // Null marks the end of the list, and the in-memory reader is closed at that
                // point.
                DictionaryReader.Close();
            }

            return word;
        }

        private string GetCustomDictionaryPath()
        {
            // With Language en-US and CustomAppendix Custom, the file is en-US-Custom.txt in the
            // user dictionary directory.
            return Path.Combine(GlobalSettings.DynamicSiteInfo.UserDictionaryDirectory, string.Format("{0}-{1}.txt", Language, CustomAppendix));
        }


        private static TextReader CreateReaderForFile(string dictionaryFile)
        {
            if (File.Exists(dictionaryFile))
            {
                return new StreamReader(dictionaryFile, Encoding.UTF8);
            }
            // A missing file reads as empty, so ReadWord returns null on its first call.
            return new StreamReader(new MemoryStream());
        }
    }
}
