/*
 * Defines a building sprite type that adds only a price, which starts at 1.
 */
namespace Object2d
{
    public class Building : Animated2d
    {
        protected int price;

        public Building()
        {
            price = 1;
        }
    }
}
