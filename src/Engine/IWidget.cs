/*
 * Position and size fields that drawable elements such as Image inherit.
 */
namespace Engine
{
    class IWidget
    {
        public int x;
        public int y;
        public int w;
        public int h;
    }
}
