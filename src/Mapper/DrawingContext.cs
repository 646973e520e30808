/*
 * Declares an empty class with a parameterless constructor and no state or behaviour.
 */
namespace Mapper
{
    public class DrawingContext
    {
        public DrawingContext()
        {
        }
    }
}
