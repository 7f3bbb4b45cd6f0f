/*
 * Five body regions, numbered 0 to 4 in the order listed.
 */
namespace telviRo.Domain
{
    public enum BurntBodyArea
    {
        Head=0,
        Neck=1,
        Arms=2,
        Trunk=3,
        Legs=4
    }
}
