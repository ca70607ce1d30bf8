/*
 * Declares an empty Skill class under the Qigong namespace.
 */
namespace Qigong
{
    public class Skill
    {
    }
}
