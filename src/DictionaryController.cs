/*
 * Extracts Hunspell dictionary archives into the user's application-data Dictionaries folder and
 * keeps one DictionaryItem per lowercase language code in a single shared map. Bundled .oxt/.zip
 * archives go to Dictionaries/installed, and archives passed to LoadNewDictionaries go directly
 * under Dictionaries. Each extracted folder is read from its .xcu configuration, or from its loose
 * .aff, .dic and .dat files when that .xcu has no Dictionaries node. Each item is then given a
 * name through XmlLanguageManager and a description from description.xml. A later load replaces an
 * earlier item with the same code, and GetDictionary resolves a request by exact code, then a
 * preferred regional code, then a prefix match.
 */
using TELTATRO.CommonInterfacesKit;
using TELTATRO.CompressionKit;
using TELTATRO.CoreKit;
using TELTATRO.XmlKit;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Text.RegularExpressions;
using System.Text;

namespace TELTATRO.LexiconKit
{
    public class DictionaryController
    {

        /// <summary>
        /// Set by the first GetInstance call and returned from then on.
        /// </summary>
        private static DictionaryController mInstance;
        /// <summary>
        /// Keyed by lowercase language code such as en-us; the value for a code is whichever item
        /// was loaded last under it.
        /// </summary>
        private Dictionary<string, DictionaryItem> mDictionaries = new Dictionary<string, DictionaryItem>();
        /// <summary>
        /// Folder of bundled .oxt and .zip archives that ExtractInstalledDictionaries unpacks into
        /// Dictionaries/installed.
        /// </summary>
        public readonly Url resourceOXTPath = new Url("resources:HunspellDict", UrlParseOptions.None);
        /// <summary>
        /// Maps a bare code to the regional code GetDictionary tries before prefix matching, e.g.
        /// en to en-us, used only when that item has spell checking.
        /// </summary>
        private Dictionary<string, string> mPreferenceDictionary = new Dictionary<string, string>();

        /// <summary>
        /// Dictionary.Values is a live view, so later replacements and clears show through it.
        /// </summary>
        public IEnumerable<DictionaryItem> LoadedDictionaries
        {
            get { return mDictionaries.Values; }
        }

        /// <summary>
        ///     Gets the path to extracted dictionary folder
        /// </summary>
        public IUrl ExtractedDictionaryFolderPath
        {
            get
            {
                // Each read creates the folder if it is missing and returns null when creation
                // fails.
                var path = Url.CompanyUserApplicationDataPath.AddFolder("Dictionaries")
                    .ToUrl();
                if (!path.DoesDirectoryExist())
                {
                    if (!FileSystem.Shared.TryCreateDirectory(path)) return null;
                }
                return path;
            }
        }

        // Determines if dictionaries have been installed.
        public bool PackagedDictionariesInstalled
        {
            get
            {
                // Only tests for Dictionaries/installed; unlike
                // ExtractedDictionaryInstalledFolderPath it never creates the folder.
                var path = Url.CompanyUserApplicationDataPath.AddFolder(
                        "Dictionaries/installed")
                    .ToUrl();
                return path.DoesDirectoryExist();
            }
        }

        /// <summary>
        /// Bundled dictionaries are extracted here, inside the Dictionaries folder, so code walking
        /// that folder has to skip this subfolder; created on demand, null if creation fails.
        /// </summary>
        public IUrl ExtractedDictionaryInstalledFolderPath
        {
            get
            {
                var path = Url.CompanyUserApplicationDataPath.AddFolder(
                        "Dictionaries/installed")
                    .ToUrl();
                if (!path.DoesDirectoryExist())
                {
                    if (!FileSystem.Shared.TryCreateDirectory(path)) return null;
                }
                return path;
            }
        }

        /// <summary>
        /// The first call pays for extracting bundled archives and parsing every dictionary folder,
        /// since the constructor does both.
        /// </summary>
        public static DictionaryController GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new DictionaryController();
            }
            return mInstance;
        }

        private DictionaryController()
        {
            // Bundled archives are extracted before any load so the installed folder is current;
            // downloaded folders load first and installed ones second, so for a code present in
            // both the installed item wins.
            mDictionaries.Clear();
            ExtractInstalledDictionaries();
            LoadDictionaries(ExtractedDictionaryFolderPath);
            LoadDictionaries(ExtractedDictionaryInstalledFolderPath);
            mPreferenceDictionary.Add("en", "en-us");
            mPreferenceDictionary.Add("ar", "ar-bh");
            mPreferenceDictionary.Add("fr", "fr-fr");
            mPreferenceDictionary.Add("es", "es-es");
        }


        /// <summary>
        /// Treats each direct subfolder of path as one extracted dictionary and merges its items
        /// into the map.
        /// </summary>
        private void LoadDictionaries(IUrl path)
        {
            var dictionaryFileFolderPaths = FileSystem.Shared.CollectFolders(path);
            foreach (Url folderPath in dictionaryFileFolderPaths)
            {
                // Without this skip the pass over the Dictionaries folder would parse the
                // installed folder as one more dictionary; it has its own LoadDictionaries call.
                if (folderPath.Equals(this.ExtractedDictionaryInstalledFolderPath))
                {
                    continue;
                }
                foreach (DictionaryItem item in GetDictionaryInfo(folderPath))
                {
                    // Items without a Language are dropped; an item whose code is already present
                    // replaces the old one.
                    if (item.Language != null && !mDictionaries.ContainsKey(item.LanguageCode))
                    {
                        mDictionaries.Add(item.LanguageCode, item);
                    }
                    else
                    {
                        if (item.Language != null)
                        {
                            mDictionaries[item.LanguageCode] = item;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Depth-first search for the node whose oor:name is "Dictionaries". The search stops at
        /// the first child that has no oor:name. The first match inside a subtree is returned.
        /// </summary>
        private XmlNode FindDictionariesNode(XmlNode nodeToSearch)
        {
            XmlNode foundNode = null;
            foreach (XmlNode node in nodeToSearch.ChildNodes)
            {
                if (node.Attributes["oor:name"] == null)
                {
                    break;
                }
                if (node.Attributes["oor:name"].Value == "Dictionaries")
                {
                    return node;
                }
                foundNode = FindDictionariesNode(node);
                if (foundNode != null)
                {
                    return foundNode;
                }
            }

            return foundNode;
        }

        /// <summary>
        /// Builds one item per locale from the first .xcu found under the folder. Within each
        /// Dictionaries child, Locations queues .aff/.dic/.dat paths, a following Format node moves
        /// the queued paths into the final slot for its kind, and Locales copies the final slots
        /// into every listed locale, so node order matters. Queued and final paths live outside the
        /// entry loop and carry over between entries until consumed.
        /// </summary>
        private IEnumerable<DictionaryItem> ParseXCUFile(IUrl pathToFolder)
        {
            Dictionary<string, DictionaryItem> dictionaryItems = new Dictionary<string, DictionaryItem>();
            Url XCUPath = FileSystem.Shared.CollectFiles(pathToFolder, "*.xcu", FileTreeOperation.Recursive).FirstOrDefault();
            IUrl referenceFolderPath = XCUPath == null ? null : XCUPath.ToFolder();
            // With no .xcu file the result is empty; LoadZipFile runs only when an .xcu exists but
            // has no Dictionaries node.
            if (XCUPath != null && XCUPath.DoesExist())
            {
                XmlDocument doc = new XmlDocument();

                XmlDocumentWrapper.Load(doc, XCUPath);

                XmlNode foundNode = FindDictionariesNode(doc.DocumentElement);
                IUrl spellAffPath = null;
                IUrl spellDicPath = null;
                IUrl thesaurusDatPath = null;
                IUrl finalSpellAffPath = null;
                IUrl finalSpellDicPath = null;
                IUrl finalHyphenDicPath = null;
                IUrl finalThesaurusPath = null;
                if (foundNode != null)
                {
                    foreach (XmlNode langNode in foundNode.ChildNodes)
                    {
                        DictionaryItem item = new DictionaryItem();

                        foreach (XmlNode node in langNode.ChildNodes)
                        {
                            if (node.Attributes == null || node.Attributes["oor:name"] == null)
                            {
                                continue;
                            }

                            if (node.Attributes["oor:name"].Value == "Locations")
                            {
                                StringList list = new StringList();
                                // Paths are space-separated inside the children of the node's
                                // first child and sorted by their ending, so a later .aff or .dic
                                // in the list overwrites an earlier one.
                                foreach (XmlNode child in node.FirstChild.ChildNodes)
                                {
                                    list.AddRange(child.InnerText.Split(' '));
                                }

                                foreach (string value in list)
                                {
                                    string path = value.Replace("%origin%", referenceFolderPath.NormalizedPlainPath);
                                    if (path.EndsWith("aff"))
                                    {
                                        spellAffPath = new Url(path);
                                    }
                                    else
                                    {
                                        if (path.EndsWith("dic"))
                                        {
                                            spellDicPath = new Url(path);
                                        }
                                        else
                                        {
                                            if (path.EndsWith("dat"))
                                            {
                                                thesaurusDatPath = new Url(path);
                                            }
                                        }
                                    }
                                }
                                continue;
                            }
                            if (node.Attributes["oor:name"].Value == "Format")
                            {
                                // DICT_SPELL promotes the queued .aff/.dic pair, DICT_HYPH takes
                                // the queued .dic as the hyphenation file, DICT_THES takes the
                                // queued .dat; each promotion clears its queued path.
                                if (node.ChildNodes[0].InnerText == "DICT_SPELL")
                                {
                                    if (spellAffPath != null)
                                    {
                                        finalSpellAffPath = spellAffPath.Clone();
                                        finalSpellDicPath = spellDicPath.Clone();
                                        spellAffPath = null;
                                        spellDicPath = null;
                                    }
                                }
                                else
                                {
                                    if (node.ChildNodes[0].InnerText == "DICT_HYPH")
                                    {
                                        finalHyphenDicPath = spellDicPath.Clone();
                                        item.HasHyphenation = true;
                                        spellDicPath = null;
                                    }
                                    else
                                    {
                                        if (node.ChildNodes[0].InnerText == "DICT_THES")
                                        {
                                            finalThesaurusPath = thesaurusDatPath.Clone();
                                            thesaurusDatPath = null;
                                        }
                                    }
                                }
                            }
                            else if (node.Attributes["oor:name"].Value == "Locales")
                            {
                                // Locales are lowercased, so en-US and en-us share one item, and a
                                // locale named by several entries collects the spelling,
                                // hyphenation and thesaurus paths of each. Example: Locales en-US
                                // en-GB after a DICT_SPELL entry yields items en-us and en-gb,
                                // each with clones of the same .aff and .dic.
                                StringList locales = new StringList(node.ChildNodes[0].InnerText, ' ');
                                foreach (string localeCode in locales)
                                {
                                    var lowerLocaleCode = localeCode.ToLower();
                                    if (!dictionaryItems.ContainsKey(lowerLocaleCode))
                                        dictionaryItems.Add(lowerLocaleCode, new DictionaryItem());

                                    dictionaryItems[lowerLocaleCode].LanguageCode = lowerLocaleCode;
                                    if (finalSpellAffPath != null && finalSpellDicPath != null)
                                    {
                                        dictionaryItems[lowerLocaleCode].SpellAffPath = finalSpellAffPath.Clone();
                                        dictionaryItems[lowerLocaleCode].SpellDicPath = finalSpellDicPath.Clone();
                                        dictionaryItems[lowerLocaleCode].HasSpellCheck = true;
                                    }
                                    if (finalHyphenDicPath != null)
                                    {
                                        dictionaryItems[lowerLocaleCode].HyphenDicPath = finalHyphenDicPath.Clone();
                                        dictionaryItems[lowerLocaleCode].HasHyphenation = true;
                                    }
                                    if (finalThesaurusPath != null)
                                    {
                                        dictionaryItems[lowerLocaleCode].ThesaurusDatPath = finalThesaurusPath.Clone();
                                        dictionaryItems[lowerLocaleCode].HasThesaurus = true;
                                    }
                                }
                                // Cleared so one entry's files are not attached to the locales of
                                // the next.
                                finalSpellDicPath = null;
                                finalSpellAffPath = null;
                                finalHyphenDicPath = null;
                                finalThesaurusPath = null;
                            }
                        }
                    }
                }
                else
                {
                    return LoadZipFile(pathToFolder);
                }
            }

            return dictionaryItems.Values;
        }

        /// <summary>
        /// Parses a folder, then names each item from its code and gives all of them the same
        /// description.
        /// </summary>
        private IEnumerable<DictionaryItem> GetDictionaryInfo(IUrl pathToFolder)
        {
            IEnumerable<DictionaryItem> dictionaryItems = ParseXCUFile(pathToFolder);
            XmlDocument doc = new XmlDocument();
            IUrl descriptionPath = FileSystem.Shared.FindFirstFile(pathToFolder, "description.xml");
            string description = string.Empty;

            // The description stays empty without description.xml; with it, the node matched by
            // name, lang and en supplies the text, else S string 1 is used.
            if (descriptionPath != null)
            {
                XmlDocumentWrapper.Load(doc, descriptionPath);
                XmlNode node = doc.DocumentElement.LookupDescendantWithAttribute("name", "lang", "en");
                if (node != null)
                {
                    description = node.InnerText;
                }
                else
                {
                    description = S.Get(1, "Hunspell language dictionary");
                }
            }

            foreach (DictionaryItem item in dictionaryItems)
            {
                item.Language = XmlLanguageManager.Shared.GetName(item.LanguageCode);

                // An item whose code has no name borrows the first item's name and code when there
                // are several items and the first is named, so both end up under one code and
                // LoadDictionaries keeps the later.
                if (item.Language == "" && dictionaryItems.Count() > 1 && dictionaryItems.ToList()[0].Language != "")
                {
                    item.Language = dictionaryItems.ToList()[0].Language;
                    item.LanguageCode = dictionaryItems.ToList()[0].LanguageCode;
                }

                item.Description = description;
            }

            return dictionaryItems;
        }


        /// <summary>
        /// Collects the folder's files, keeping the last .aff, .dic and .dat seen, and returns at
        /// most one item; its code comes from the .dic file name, so without a .dic the item has no
        /// code.
        /// </summary>
        private IEnumerable<DictionaryItem> LoadZipFile(IUrl pathToFolder)
        {
            List<DictionaryItem> dictionaryItems = new List<DictionaryItem>();
            UrlList urlList = FileSystem.Shared.CollectFiles(pathToFolder);
            DictionaryItem item = new DictionaryItem();
            foreach (Url path in urlList)
            {
                if (path.ToString().EndsWith("aff"))
                {
                    item.SpellAffPath = path;
                    continue;
                }
                if (path.ToString().EndsWith("dic"))
                {
                    item.SpellDicPath = path;
                    item.LanguageCode = StandardizeLanguageCode(Path.GetFileNameWithoutExtension(path.ToString()));
                    continue;
                }
                if (path.ToString().EndsWith("dat"))
                {
                    item.ThesaurusDatPath = path;
                    continue;
                }
            }
            // The item is added once, for a spelling pair or for a thesaurus alone; with neither
            // the list is empty, and only the spelling case sets a description.
            bool spellCheckExists = false;
            if (item.SpellAffPath != null && item.SpellDicPath != null)
            {
                item.HasSpellCheck = true;
                item.Description = S.Get(2, "Hunspell dictionary");
                dictionaryItems.Add(item);
                spellCheckExists = true;
            }
            if (item.ThesaurusDatPath != null)
            {
                item.HasThesaurus = true;
                if (!spellCheckExists)
                {
                    dictionaryItems.Add(item);
                }
            }
            return dictionaryItems;
        }

        /// <summary>
        /// Drops every run of three or more [A-z0-9] characters, with a leading hyphen if present,
        /// after turning underscores into hyphens. Example: en_US_large becomes en-US-large, -large
        /// is removed, result en-us; de_DE stays de-de. StringBuilder.Replace removes each match
        /// everywhere it occurs.
        /// </summary>
        private string StandardizeLanguageCode(string langCode)
        {
            StringBuilder sb = new StringBuilder(langCode);
            sb = sb.Replace("_", "-");
            Regex regex = new Regex("-?[A-z0-9]{3,}");
            foreach (Match match in regex.Matches(sb.ToString()))
            {
                sb = sb.Replace(match.Value, "");
            }
            return sb.ToString().ToLower();
        }

        /// <summary>
        ///     Deletes the existing downloaded dictionaries; the bundled ones stay installed and loaded.
        /// </summary>
        public void DeleteExistingDictonaries()
        {
            foreach (Url folderPath in FileSystem.Shared.CollectFolders(ExtractedDictionaryFolderPath))
            {
                if (folderPath.Equals(this.ExtractedDictionaryInstalledFolderPath))
                {
                    continue;
                }
                FileSystem.Shared.TryDeleteFolder(folderPath);
            }
            // Only the installed folder is reloaded, so no item from a downloaded folder stays in
            // the map.
            mDictionaries.Clear();
            LoadDictionaries(ExtractedDictionaryInstalledFolderPath);
        }

        /// <summary>
        /// An existing extracted folder is kept only when it was created after the archive; on an
        /// equal or earlier time it is deleted first so old and new files do not mix.
        /// </summary>
        private void ExtractInstalledDictionaries()
        {
            foreach (var inPath in FileSystem.Shared.CollectFiles(resourceOXTPath, "*.oxt;*.zip", FileTreeOperation.NoRecurse))
            {
                var outPath = new Url(ExtractedDictionaryInstalledFolderPath.AddFile(inPath.NameWithoutExtension));

                if (outPath.DoesDirectoryExist())
                {
                    if (outPath.GetCreationTime().CompareTo(inPath.GetCreationTime()) > 0) continue;
                }

                if (outPath.DoesDirectoryExist())
                {
                    FileSystem.Shared.TryDeleteFolder(outPath);
                }

                Compressor.Decompress(inPath, outPath);
            }
        }

        /// <summary>
        /// Same extract-if-newer rule, into the Dictionaries folder; the reload replaces any item
        /// with the same code, installed ones included, and leaves the rest.
        /// </summary>
        public void LoadNewDictionaries(UrlList files)
        {
            foreach (var inPath in files)
            {
                var outPath = new Url(ExtractedDictionaryFolderPath.AddFile(inPath.NameWithoutExtension));

                if (outPath.DoesDirectoryExist())
                {
                    if (outPath.GetCreationTime().CompareTo(inPath.GetCreationTime()) > 0) continue;
                }

                if (outPath.DoesDirectoryExist())
                {
                    FileSystem.Shared.TryDeleteFolder(outPath);
                }

                Compressor.Decompress(inPath, outPath);
            }
            LoadDictionaries(ExtractedDictionaryFolderPath);

        }

        /// <summary>
        /// Returns null when nothing matches. Order: exact lowercase code; the preferred regional
        /// code if that item has spell checking; then items whose code starts with the request,
        /// first with spell checking, else first at all, in map order. Example: de with de-de
        /// (spell) and de-ch (thesaurus only) returns de-de.
        /// </summary>
        public DictionaryItem GetDictionary(string lang)
        {
            if (lang == null)
                return null;
            lang = lang.ToLowerInvariant();
            if (lang == "no")
                lang = "nb-no";
            else if (lang == "no-no")
                lang = "nn-no";
            if (mDictionaries.ContainsKey(lang))
            {
                return mDictionaries[lang];
            }
            else if (mPreferenceDictionary.ContainsKey(lang) && mDictionaries.ContainsKey(mPreferenceDictionary[lang]) &&
                     mDictionaries[mPreferenceDictionary[lang]].HasSpellCheck)
            {
                return mDictionaries[mPreferenceDictionary[lang]];
            }
            List<DictionaryItem> dictionaryItems = new List<DictionaryItem>();
            foreach (DictionaryItem item in mDictionaries.Values)
            {
                if (item.LanguageCode.StartsWith(lang))
                {
                    dictionaryItems.Add(item);
                }
            }
            DictionaryItem dictionary = dictionaryItems.Where((DictionaryItem dic) => dic.HasSpellCheck).FirstOrDefault();
            if (dictionary == null)
            {
                dictionary = dictionaryItems.FirstOrDefault();
            }
            return dictionary;
        }
    }
}
