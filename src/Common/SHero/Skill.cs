/*
 * Declares an empty Skill class under the SHero namespace.
 */
namespace SHero
{
    public class Skill
    {
    }
}
