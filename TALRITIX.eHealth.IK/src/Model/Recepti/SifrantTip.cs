/*
 * Codebook types; the only member, MagistralniPripravki, is ordinal 0 and the default.
 */
namespace TALRITIX.eHealth.IK.Model.Recepti
{
    public enum SifrantTip
    {
        MagistralniPripravki,
    }
}
