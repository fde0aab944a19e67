namespace QUATELOR.Common.BaseMVVM
{
    /// <summary>
    /// The screen view lifecycle as the MVVM screens drive it; see <see cref="ScreenViewBase{TViewModel,TParams}"/>.
    /// </summary>
    public interface IScreenViewBase<TParams>
    {
        void Initialize();
        void Deinitialize();
        void Activate(TParams parameters, bool immediately);
        void Deactivate(bool immediately);
    }
}
