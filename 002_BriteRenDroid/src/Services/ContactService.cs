/*
 * Reads the device's phone numbers and email addresses into Contact objects. It checks the
 * contacts permission, queries the Contactables table, sorts each row into a phone or email
 * dictionary keyed by display name with duplicate values dropped, and then flattens both
 * dictionaries into one list.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Database;
using Android.Provider;
using Plugin.CurrentActivity;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using BriteRen.Common.Helpers;
using BriteRen.Common.Models;
using BriteRen.Common.Services.Interfaces;

namespace BriteRen.Droid.Services
{
    public class ContactService : IContactService
    {
        /// <summary>
        /// Kept per instance, so the permission request is made at most once for the life of this
        /// service.
        /// </summary>
        private bool _permissionAsked;

        /// <summary>
        /// Without the contacts permission the list is empty and the permission is asked for, once
        /// for each picker (which reads again when it resumes after the answer). Phones come first
        /// in the list, then emails.
        /// </summary>
        public ICollection<Contact> GetContactsEmails()
        {
            // Plugin.Permissions answers the check at once on Android.
            if (CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Contacts).Result != PermissionStatus.Granted)
            {
                if (!_permissionAsked)
                {
                    _permissionAsked = true;
                    // The request is not awaited; its answer only matters to a later call.
                    CrossPermissions.Current.RequestPermissionsAsync(Permission.Contacts);
                }
                return new List<Contact>();
            }

            var contentResolver = CrossCurrentActivity.Current.Activity.ContentResolver;
            // A null projection, selection and sort order return every column of every contactable
            // row; each row holds one phone or one email in data1.
            var cursor = contentResolver.Query(
                ContactsContract.CommonDataKinds.Contactables.ContentUri,
                null,
                null,
                null,
                null
            );

            var contactNumberList = new Dictionary<string, List<string>>();
            var contactEmailList = new Dictionary<string, List<string>>();

            var contacts = new List<Contact>();

            if (cursor.MoveToFirst())
            {
                do
                {
                    string contactName = cursor.GetString(cursor.GetColumnIndex("display_name"));
                    string data = cursor.GetString(cursor.GetColumnIndex("data1"));
                    string mimeType = cursor.GetString(cursor.GetColumnIndex("mimetype"));

                    // Any mime type other than email, phone included, goes to the number
                    // dictionary.
                    AddToDictionary(mimeType.Equals("vnd.android.cursor.item/email_v2") ? contactEmailList : contactNumberList, contactName, data);
                }
                while (cursor.MoveToNext());
            }
            cursor.Close();

            foreach (KeyValuePair<string, List<string>> keyValue in contactNumberList)
            {
                foreach (string number in keyValue.Value)
                {
                    // A display name equal to the value itself, as when no name is stored, is
                    // replaced by an empty name.
                    string name = keyValue.Key == number ? string.Empty : keyValue.Key;
                    contacts.Add(new Contact(name, StringHelper.StandardizePhoneNumber(number), null));
                }
            }
            foreach (KeyValuePair<string, List<string>> keyValue in contactEmailList)
            {
                foreach (string email in keyValue.Value)
                {
                    string name = keyValue.Key == email ? string.Empty : keyValue.Key;
                    contacts.Add(new Contact(name, null, email));
                }
            }

            return contacts;
        }

        private void AddToDictionary(Dictionary<string, List<string>> dictionary, string contactName, string data)
        {
            // Groups values by display name and skips repeats, so two people sharing a name merge
            // and a number synced twice appears once. For example, rows Ann/111, Ann/111, Ann/222
            // give Ann: [111, 222].
            if(dictionary.ContainsKey(contactName))
            {
                if(!dictionary[contactName].Contains(data))
                {
                    dictionary[contactName].Add(data);
                }
            }
            else
            {
                dictionary.Add(contactName, new List<string>() { data });
            }
        }
    }
}
