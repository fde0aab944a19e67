/*
 * Receives a notice that a corporation collection changed, with whether it is non-empty.
 */
namespace UI.NScreens.NCorporationSelectionScreen
{
    public interface ICorporationCollectionListener
    {
        void CollectionChanged(bool nonEmpty);
    }
}
