/*
 * View model for the sync page, holding only the base properties and the shared store.
 */
namespace DallaZa.ViewModels
{
    public partial class SyncViewModel : BaseViewModel
    {
        public SyncViewModel()
            : base(null, null)
        {
        }
    }
}
