// Stand-in for Boo.Lang's non-generic List, which NuGet does not serve: only what the game's
// scripts call.
namespace Boo.Lang
{
    public class List
    {
        private readonly System.Collections.Generic.List<object> items;

        public List()
        {
            items = new System.Collections.Generic.List<object>();
        }

        public List(object[] items, bool takeOwnership)
        {
            this.items = new System.Collections.Generic.List<object>(items);
        }

        public int Count => items.Count;

        public object this[int index] => items[index];

        public void Add(object item)
        {
            items.Add(item);
        }
    }
}
