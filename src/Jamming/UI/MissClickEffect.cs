/*
 * Choices for how a panel reacts to a missed click.
 */
namespace Jamming.UI
{
   public enum MissClickEffect
    {
        Close,
        Hide,
        Ignore
    }
}
