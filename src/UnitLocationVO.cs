/*
 * Unit placement from map data that adds a skin and a level to the base location.
 */
namespace RalveZa 
{
    public class UnitLocationVO : LocationVO 
    {
        public string skin;
        public int level;

        public override string ToString ()
        {
            return string.Format("[UnitLocationVO id={0}, uid={1}, owner={2}, x={3}, y={4}]", id, uid, owner, x, y);
        }
    }
}
