/*
 * Empty Skill class in the Bowman namespace; it declares no members.
 */
namespace Bowman
{
    public class Skill
    {
    }
}
