/*
 * One key in a keyboard navigation graph: its label plus four neighbour links. The links are null
 * until SetNextKeys assigns them.
 */
namespace ObdaVo.Models
{
    public class Cursor
    {
        public string Key { get; private set; }
        public Cursor Right { get; private set; }
        public Cursor Left { get; private set; }
        public Cursor Up { get; private set; }
        public Cursor Down { get; private set; }

        public Cursor(string key)
        {
            Key = key;
        }

        /// <summary>
        /// Arguments run left, right, up, down, which is not the order the properties are declared
        /// in.
        /// </summary>
        public void SetNextKeys(Cursor left, Cursor right, Cursor up, Cursor down)
        {
            Right = right;
            Left = left;
            Up = up;
            Down = down;
        }
    }
}
