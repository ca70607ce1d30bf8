/*
 * Declares an empty Skill class under the Firemagic namespace.
 */
namespace Firemagic
{
    public class Skill
    {
    }
}
