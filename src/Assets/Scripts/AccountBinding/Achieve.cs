/*
 * Builds achievement definitions by pairing condition rows and reward rows that share an index,
 * then evaluates each condition by putting up to three statistic values into a formula string.
 * Init fills the static Set. Each Param turns a three-part slash path into a dictionary in the
 * shared statistic store plus a key, and reads that key only when Value is called. FuncResult
 * formats Function with the three values and passes the resulting text to Eval.Result.
 */
using System
	;
using System.Collections
	;
using System.Collections.Generic
	;
namespace Define
{
	public class Achieve
	{
		public class Param
		{
			/// <summary>
			/// Key read from Ref on each Value call; it stays null unless the path had exactly
			/// three segments.
			/// </summary>
			private string FinalPath;
			private Dictionary<string, float> Ref;
			public object Value ()
			{
				if (FinalPath != null) {
					return Ref [FinalPath];
				}

				return null;
			}

			/// <summary>
			/// A path "A/B/C" sets Ref to Statistic[A][B] and FinalPath to "C". A null path or any
			/// other segment count leaves both fields null, so Value returns null.
			/// </summary>
			public Param (string Path)
			{
				if (Path != null) {
					string[] s = Path.Split ('/');
					if (s.Length == 3) {
						CrossScene.AllInfo.Statistic.GetValue (Path);

						Ref = CrossScene.AllInfo.Statistic.Statistic [s [0]] [s [1]];
						FinalPath = s [2];
					}
				}
			}
		}

		[Newtonsoft.Json.JsonIgnore]
		public static Dictionary<string, Achieve> Set = new Dictionary<string, Achieve> ();
		public string AchieveID;
		[Newtonsoft.Json.JsonIgnore]
		public
		Achieve Parent;
		public bool NotReady;
		public bool Hide;
		public string Function;
		[Newtonsoft.Json.JsonIgnore]
		public
		Param Param_1;
		[Newtonsoft.Json.JsonIgnore]
		public
		Param Param_2;
		[Newtonsoft.Json.JsonIgnore]
		public
		Param Param_3;
		public int Coin;
		public int Fame;
		public string Chest;
		public string Title;
		public string Tower;
		public string Skin;
		public string Weapon;
		public string Prop;

		public Achieve ()
		{
		}

		public Achieve (Achieve_Func func, Achieve_Reward reward)
		{
			AchieveID = func.AchieveID;
			// The parent is linked only if it is already in Set, so parent rows must come before
			// their children in Achieve_Func.Set.
			if (func.Parent != null && Set.ContainsKey (func.Parent)) {
				Parent = Set [func.Parent];
			}

			// These flags are true whenever the source field is non-null, whatever text it holds.
			NotReady = func.NotReady != null;
			Hide = func.Hide != null;

			Function = func.Function;
			// Turns the P1..P3 placeholders into format slots, e.g. "P1>=P2" becomes "{0}>={1}"
			// for FuncResult.
			for (int i = 0; i < 3; i++) {
				Function = Function.Replace ("P" + (i + 1), "{" + i + "}");
			}
			Param_1 = new Param (func.Param_1);
			Param_2 = new Param (func.Param_2);
			Param_3 = new Param (func.Param_3);

			Coin = reward.Coin;
			Fame = reward.Fame;
			Title = reward.Title;
			Tower = reward.Tower;
			Skin = reward.Skin;
			Weapon = reward.Weapon;
			Prop = reward.Prop;
		}

		public static void Init ()
		{
			// Runs only while Set holds fewer entries than Achieve_Func.Set, and reads
			// Achieve_Reward.Set at the same index. A duplicate AchieveID makes Dictionary.Add
			// throw.
			if (Set.Count < Achieve_Func.Set.Count) {
				for (int i = 0; i < Achieve_Func.Set.Count; i++) {
					Set.Add (Achieve_Func.Set [i].AchieveID, new Achieve (Achieve_Func.Set [i], Achieve_Reward.Set [i]));
				}
			}
		}

		public object FuncResult ()
		{
			// string.Format writes a null argument as an empty string, so an unset Param leaves
			// its slot empty in the formula.
			return Eval.Result (string.Format (Function,
				Param_1.Value (),
				Param_2.Value (),
				Param_3.Value ())
			);
		}

	}
}
