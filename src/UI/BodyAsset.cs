namespace RBR.UI
{
    /// <summary>
    /// Skeleton assets. (int) indexes the SkeletonPreviews arrays, so the order is theirs and Boy is 0.
    /// </summary>
    public enum BodyAsset
    {
        Boy = 0,
        Girl = 1,
        MelviRel = 2,
        Snoopy = 3,

        // The DjKal outfit is drawn with the MelviRel asset: SkinGraphicManager returned DjKal while UnitFactory
        // maps MelviRel, so a DjKal outfit could not start a run. One asset, two names.
        DjKal = MelviRel
    }
}
