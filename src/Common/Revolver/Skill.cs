/*
 * Declares an empty Skill class under the Revolver namespace.
 */
namespace Revolver
{
    public class Skill
    {
    }
}
