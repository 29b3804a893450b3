/*
 * Sends one Enquiry model and reports success as an asynchronous bool.
 */
using BriteRen.Common.Models;
using System.Threading.Tasks;

namespace BriteRen.Common.Services.Interfaces
{
    public interface IEnquiryService
    {
        Task<bool> SendEnquiry(Enquiry enquiry);
    }
}
