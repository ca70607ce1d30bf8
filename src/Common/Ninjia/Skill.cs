/*
 * Declares an empty Skill class under the Ninjia namespace.
 */
namespace Ninjia
{
    public class Skill
    {
    }
}
