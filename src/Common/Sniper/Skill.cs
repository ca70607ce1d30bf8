/*
 * Declares an empty Skill class under the Sniper namespace.
 */
namespace Sniper
{
    public class Skill
    {
    }
}
