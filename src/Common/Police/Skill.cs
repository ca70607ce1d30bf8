/*
 * Declares an empty Skill class under the Police namespace.
 */
namespace Police
{
    public class Skill
    {
    }
}
