/*
 * A concrete subclass of Model that adds no members, for use where a plain Model instance is
 * needed.
 */
namespace CoreFramework.Internal
{
    public class ModelProxy : Model { }
}
