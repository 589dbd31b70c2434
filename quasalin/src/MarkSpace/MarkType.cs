/*
 * Distinguishes text marks from image marks; Text is 0, Image is 1.
 */
namespace MarkSpace
{
    public enum MarkType : int
    {
        Text,
        Image
    }
}
