/*
 * Defines one asynchronous call that returns a collection of Guidelines models.
 */
using BriteRen.Common.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BriteRen.Common.Services.Interfaces
{
    public interface IGuidelinesService
    {
        Task<ICollection<Guidelines>> GetGuidelinesAsync();
    }
}
