/*
 * Holds a name and an index; ToString returns the name alone.
 */
#pragma warning disable 1591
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
