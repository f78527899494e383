// Stands in for Prime31.Utils of the Prime31 plugins for Unity (logging helpers).
using System.Collections;

namespace Prime31
{
	public static class Utils
	{
		/// <summary>
		/// Writes the object to the console: each entry of a list or table, or the object itself.
		/// </summary>
		public static void logObject(object obj)
		{
			if (obj == null) {
				System.Console.WriteLine("null");
				return;
			}
			IDictionary dict = obj as IDictionary;
			if (dict != null) {
				foreach (DictionaryEntry entry in dict) {
					System.Console.WriteLine(entry.Key + ": " + entry.Value);
				}
				return;
			}
			if (!(obj is string)) {
				IEnumerable list = obj as IEnumerable;
				if (list != null) {
					foreach (object item in list) {
						System.Console.WriteLine(item);
					}
					return;
				}
			}
			System.Console.WriteLine(obj);
		}
	}
}
