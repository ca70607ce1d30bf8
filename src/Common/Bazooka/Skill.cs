/*
 * Empty Skill class in the Bazooka namespace; it declares no members.
 */
namespace Bazooka
{
    public class Skill
    {

    }
}
