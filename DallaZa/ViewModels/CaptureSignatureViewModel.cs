/*
 * View model for signature capture, holding only the base properties and the shared store.
 */
namespace DallaZa.ViewModels
{
    public partial class CaptureSignatureViewModel : BaseViewModel
    {
        public CaptureSignatureViewModel()
            : base(null, null)
        {
        }
    }
}
