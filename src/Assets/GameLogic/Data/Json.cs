// Missing from the first commit: Define.Json, the game's JSON helper (Newtonsoft.Json): text to objects and
// back, and look-ups in the data tables (Resources "GameData/GameLogic/<Workbook>_<Sheet>", as Data.GetRawData
// reads them: {"total":n,"contents":[rows]}). Look-ups that name no sheet read the workbook's "&Main" sheet.
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Define
{
    public static class Json
    {
        const string MainSheet = "&Main";

        public static T Get<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        public static string GetJson(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        /// <summary>
        /// the value in column ValueColumn of the row whose KeyColumn is Key
        /// </summary>
        public static string GetValue(string Workbook, string KeyColumn, string Key, string ValueColumn)
        {
            JToken row = GetRow(Workbook, MainSheet, KeyColumn, Key);
            if (row == null)
            {
                return null;
            }
            return (string)row[ValueColumn];
        }

        /// <summary>
        /// the row whose KeyColumn is Key, as a T
        /// </summary>
        public static T GetClass<T>(string Workbook, string KeyColumn, string Key)
        {
            JToken row = GetRow(Workbook, MainSheet, KeyColumn, Key);
            if (row == null)
            {
                return default(T);
            }
            return row.ToObject<T>();
        }

        /// <summary>
        /// the values in column ValueColumn of the rows whose KeyColumn is From, From+1 ... To
        /// </summary>
        public static int[] GetRValues(string Workbook, string Sheet, string KeyColumn, int From, int To, string ValueColumn)
        {
            List<JToken> rows = GetRows(Workbook, Sheet);
            List<int> values = new List<int>();
            for (int key = From; key <= To; key++)
            {
                JToken row = rows.Find(r => (string)r[KeyColumn] == key.ToString());
                if (row != null)
                {
                    values.Add((int)row[ValueColumn]);
                }
            }
            return values.ToArray();
        }

        static JToken GetRow(string Workbook, string Sheet, string KeyColumn, string Key)
        {
            return GetRows(Workbook, Sheet).Find(r => (string)r[KeyColumn] == Key);
        }

        static List<JToken> GetRows(string Workbook, string Sheet)
        {
            TextAsset text = Resources.Load("GameData/GameLogic/" + Workbook + "_" + Sheet) as TextAsset;
            JObject table = JObject.Parse(text.text);
            return new List<JToken>(table["contents"]);
        }
    }
}
