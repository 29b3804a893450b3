/*
 * Returns a collection of Contact models synchronously, not as a Task.
 */
using System.Collections.Generic;
using BriteRen.Common.Models;

namespace BriteRen.Common.Services.Interfaces
{
    public interface IContactService
    {
        ICollection<Contact> GetContactsEmails();
    }
}
