/*
 * Empty Skill class in the Clown namespace; it declares no members.
 */
namespace Clown
{
    public class Skill
    {
    }
}
