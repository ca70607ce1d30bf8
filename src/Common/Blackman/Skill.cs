/*
 * Empty Skill class in the Blackman namespace; it declares no members.
 */
namespace Blackman
{
    public class Skill
    {

    }
}
