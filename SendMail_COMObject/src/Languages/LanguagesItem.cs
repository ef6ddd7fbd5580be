/*
 * List entry pairing a language name with its position; displays as name.
 */
namespace Languages
{
	internal class LanguagesItem
	{
		public string Name;
		public int index;
		public override string ToString()
		{
			return Name;
		}
	}
}
