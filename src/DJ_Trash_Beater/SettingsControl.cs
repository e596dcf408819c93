/*
 * Keeps game settings as lowercase name and value strings, loaded from a file of "name = value"
 * lines in the constructor. Lines starting with '#' and empty lines are skipped while loading.
 * Typed getters parse the stored string, fall back to their default and store that default if the
 * name is missing. Setters store ToString text. Save rewrites the whole file from the dictionary.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using WELREVEL.Graphics;

namespace DJ_Trash_Beater {
    class SettingsControl {
        string FileName;
        public Dictionary<string, string> Settings = new Dictionary<string, string>();

        public SettingsControl(string file) {
            FileName = file;
            Load();
        }

        /// <summary>
        /// A missing file leaves the dictionary unchanged and raises no error.
        /// </summary>
        public void Load() {
            if (File.Exists(FileName)) {
                StreamReader sr = new StreamReader(FileName);
                while (!sr.EndOfStream) {
                    string l = sr.ReadLine();
                    if (l != "")
                        if (l.Substring(0, 1) != "#") {
                            // Both name and value are trimmed and lowercased, so a later line with
                            // the same name overwrites an earlier one.
                            string name = WELREVEL.Func.GetWord(l, 1, "=").Trim().ToLower();

                            l = WELREVEL.Func.GetWord(l, 2, "=").Trim().ToLower();

                            if (Settings.ContainsKey(name)) {
                                Settings[name] = l;
                            } else {
                                Settings.Add(name, l);
                            }
                        }
                }
                sr.Close();
            }
        }

        public void Save() {
            // Passing false overwrites the file, so comment lines and the original line order are
            // not kept.
            StreamWriter sw = new StreamWriter(FileName, false);

            foreach (var item in Settings) {
                sw.WriteLine(item.Key + " = " + item.Value);
            }

            sw.Close();
        }


        public string GetSettingString(string name, string defaultValue) {
            return GetSettingString(name, defaultValue, true);
        }
        /// <summary>
        /// With allowCreate set, a missing name is stored with its default, so a later Save writes
        /// it out.
        /// </summary>
        public string GetSettingString(string name, string defaultValue, bool allowCreate) {
            name = name.ToLower();
            if (Settings.ContainsKey(name)) {
                return Settings[name];
            } else {
                if (allowCreate) Settings.Add(name, defaultValue);
                return defaultValue;
            }
        }

        public bool GetSettingBool(string name, bool defaultValue) {
            bool b;
            // The typed getters always pass allowCreate as true. A string that fails to parse
            // yields the default but stays stored unchanged.
            if (!bool.TryParse(GetSettingString(name, defaultValue.ToString(), true), out b)) b = defaultValue;
            return b;
        }

        public float GetSettingFloat(string name, float defaultValue) {
            float f;
            if (!float.TryParse(GetSettingString(name, defaultValue.ToString(), true), out f)) f = defaultValue;
            return f;
        }
        public int GetSettingInt(string name, int defaultValue) {
            int i;
            if (!int.TryParse(GetSettingString(name, defaultValue.ToString(), true), out i)) i = defaultValue;
            return i;
        }


        /// <summary>
        /// Only the name is lowercased here; the value keeps its case until the file is saved and
        /// loaded again.
        /// </summary>
        public void SetSettingString(string name, string value) {
            name = name.ToLower();
            if (Settings.ContainsKey(name)) {
                Settings[name] = value;
            } else {
                Settings.Add(name, value);
            }
        }
        public void SetSettingBool(string name, bool value) {
            SetSettingString(name, value.ToString());
        }
        public void SetSettingFloat(string name, float value) {
            SetSettingString(name, value.ToString());
        }
        public void SetSettingInt(string name, int value) {
            SetSettingString(name, value.ToString());
        }
    }
}
