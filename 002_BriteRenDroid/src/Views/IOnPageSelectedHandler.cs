/*
 * Declares one asynchronous LoadData step for implementing pages to supply.
 */
using System.Threading.Tasks;

namespace BriteRen.Droid.Views
{
    public interface IOnPageSelectedHandler
    {
        Task LoadData();
    }
}
