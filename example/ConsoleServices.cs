// Console stand-ins for the Android-only services that Setup.cs registers (user interaction, platform,
// encryption, map, contacts, calendar): the console is the device here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;
using BriteRen.Common.Enum;
using BriteRen.Common.Exceptions;
using BriteRen.Common.Helpers;
using BriteRen.Common.Models;
using BriteRen.Common.Resources;
using BriteRen.Common.Services;
using BriteRen.Common.Services.Interfaces;
using Xamarin.Essentials;

namespace BriteRen.Example
{
    /// <summary>
    /// The console as the device: one input reader for the command loop and the dialogs, one
    /// output, and the app folder.
    /// </summary>
    public sealed class ConsoleDevice
    {
        /// <summary>
        /// The gate keeps each written line whole when lines come from different threads at once.
        /// </summary>
        private readonly object _gate = new object();
        /// <summary>
        /// A single reader serves the command loop and every dialog, so a prompt's answer is
        /// whatever line comes next in the input.
        /// </summary>
        private readonly TextReader _input;
        private readonly TextWriter _output;

        public ConsoleDevice(string home, TextReader input, TextWriter output, bool echo)
        {
            Home = home;
            _input = input;
            _output = output;
            Echo = echo;
        }

        public string Home { get; }

        /// <summary>
        /// Writes each line read back to the output, so a piped session reads as typed.
        /// </summary>
        public bool Echo { get; }

        public void WriteLine(string line)
        {
            lock (_gate)
            {
                _output.WriteLine(line);
                // Flushing after every line makes output show at once even when the writer
                // buffers, as when it is piped.
                _output.Flush();
            }
        }

        /// <summary>
        /// Null at the end of the input.
        /// </summary>
        public string ReadLine()
        {
            // At the end of the input this is null; no echo is written then, and the dialogs below
            // take null as a cancel or a no.
            var line = _input.ReadLine();
            if (line != null && Echo)
            {
                // The echo goes through WriteLine, so it takes the gate like any other output.
                WriteLine("> " + line);
            }
            return line;
        }
    }

    /// <summary>
    /// Alerts and toasts print one line; a confirmation asks y/n and a text input reads a line.
    /// </summary>
    public class ConsoleUserInteractionService : IUserInteractionService
    {
        private readonly ConsoleDevice _device;

        public ConsoleUserInteractionService(ConsoleDevice device)
        {
            _device = device;
        }

        /// <summary>
        /// Only records the state; showing or dismissing the loader prints nothing.
        /// </summary>
        public bool LoaderShown { get; private set; }

        public void ShowAlert(string title, string message, Action onOkAction = null, string buttonText = null)
        {
            _device.WriteLine($"[alert] {title}: {message}");
            // A console alert has no button to wait for, so the OK action runs right after the
            // line is printed.
            onOkAction?.Invoke();
        }

        public void ShowAlert(Exception exception, Action onOkAction = null)
        {
            _device.WriteLine($"[alert] {exception.Message}");
            onOkAction?.Invoke();
        }

        public void ShowConfirmationDialog(string message, Action onYesAction, Action onNoAction = null)
        {
            // The short form passes no button texts, so the prompt shows just the message and y/n.
            ShowConfirmationDialog(null, message, null, onYesAction, null, onNoAction);
        }

        public void ShowConfirmationDialog(string title, string message, string yesMessage, Action onYesAction, string noMessage = null, Action onNoAction = null, bool destructiveYes = false, bool destructiveNo = false)
        {
            // Null or empty parts are dropped: title null and message "Leave?" gives "Leave?",
            // while both present gives "Title: Leave?".
            var text = string.Join(": ", new[] { title, message }.Where(t => !string.IsNullOrEmpty(t)));
            // Buttons appear only when yesMessage is given; with yesMessage "Delete" and noMessage
            // null the text is " (Delete / )".
            var buttons = yesMessage == null ? string.Empty : $" ({yesMessage} / {noMessage})";
            _device.WriteLine($"[confirm] {text}{buttons} y/n?");
            // The answer is trimmed and lowercased, so " YES " counts as yes; null at the end of
            // the input stays null and falls to the no branch.
            var answer = _device.ReadLine()?.Trim().ToLowerInvariant();
            // Anything other than y or yes, including an empty line, runs the no action.
            if (answer == "y" || answer == "yes")
            {
                onYesAction?.Invoke();
            }
            else
            {
                onNoAction?.Invoke();
            }
        }

        /// <summary>
        /// An empty line or the end of the input cancels.
        /// </summary>
        public void ShowTextInputDialog(string title, string placeholder, string confirmMessage, Action<string> onConfirm,
            string cancelMessage = null, Action onCancelAction = null, bool textAllCaps = false)
        {
            _device.WriteLine($"[input] {title} ({placeholder}), an empty line cancels:");
            var text = _device.ReadLine();
            // Null at the end of the input and an empty line both cancel; a line of spaces is not
            // empty and is confirmed as typed.
            if (string.IsNullOrEmpty(text))
            {
                onCancelAction?.Invoke();
                return;
            }
            // With textAllCaps the text is uppercased with the invariant culture, so "ab1" is
            // confirmed as "AB1".
            onConfirm?.Invoke(textAllCaps ? text.ToUpperInvariant() : text);
        }

        public void ShowToast(string message, ToastDuration duration = ToastDuration.Short)
        {
            _device.WriteLine($"[toast] {message}");
        }

        public void ShowBigToast(string message, ToastDuration duration = ToastDuration.Short)
        {
            _device.WriteLine($"[toast] {message}");
        }

        public void ShowLoader(string message = null)
        {
            // The message is not used.
            LoaderShown = true;
        }

        public void DismissLoader()
        {
            LoaderShown = false;
        }

        /// <summary>
        /// A console confirmation is over once its answer line is read, so nothing stays open to
        /// dismiss.
        /// </summary>
        public void DismissConfirmationDialog()
        {
        }
    }

    public class ConsolePlatformService : PlatformServiceBase
    {
        private readonly ConsoleDevice _device;

        public ConsolePlatformService(ConsoleDevice device, string appDirectory, string picturesDirectory, string moviesDirectory)
            : base(appDirectory, picturesDirectory, moviesDirectory)
        {
            _device = device;
        }

        public override DeviceType DeviceOS()
        {
            // The console stands in for the Android device, so it reports Android.
            return DeviceType.Android;
        }

        public override string GetVersionNumber()
        {
            // The app version comes from Xamarin.Essentials AppInfo and is set into the resource's
            // format string.
            return string.Format(StringResources.VersionNumberString, AppInfo.VersionString);
        }

        public override void OpenUrlInBrowser(string url)
        {
            if (!url.StartsWith("http://") && !url.StartsWith("https://"))
            {
                url = "http://" + url;
            }
            _device.WriteLine($"[browser] {url}");
        }

        public override void OpenPhoneStore()
        {
            _device.WriteLine("[store] the app's page in the phone's store");
        }
    }

    /// <summary>
    /// AES with a 256-bit key kept in a file of the app folder, made on first use; each cipher
    /// text starts with its own IV.
    /// </summary>
    public class ConsoleDataEncryptionService : IDataEncryptionService
    {
        private readonly string _keyPath;

        public ConsoleDataEncryptionService(string keyPath)
        {
            _keyPath = keyPath;
        }

        public byte[] Encrypt(string data)
        {
            try
            {
                using (var aes = CreateAes())
                {
                    // A new random IV on every call makes the same text encrypt to different bytes
                    // each time.
                    aes.GenerateIV();
                    var plain = Encoding.UTF8.GetBytes(data);
                    var cipher = aes.EncryptCbc(plain, aes.IV);
                    // The result is the 16-byte IV followed by the CBC cipher text with PKCS7
                    // padding; a 5-byte UTF-8 string pads to one 16-byte block, giving 32 bytes in
                    // all.
                    var result = new byte[aes.IV.Length + cipher.Length];
                    aes.IV.CopyTo(result, 0);
                    cipher.CopyTo(result, aes.IV.Length);
                    return result;
                }
            }
            catch (Exception e)
            {
                // Any failure here, including reading or writing the key file, is wrapped in the
                // service's own exception.
                throw new DataEncryptionServiceException("Error encrypting data", e);
            }
        }

        public byte[] Decrypt(byte[] data)
        {
            try
            {
                using (var aes = CreateAes())
                {
                    // BlockSize is 128 bits, so the first 16 bytes are taken as the IV; input
                    // shorter than that makes the copy throw, which is reported as a decryption
                    // error.
                    var iv = new byte[aes.BlockSize / 8];
                    Array.Copy(data, iv, iv.Length);
                    // The plain bytes come back as UTF-8, as Encrypt made them.
                    return aes.DecryptCbc(new ReadOnlySpan<byte>(data, iv.Length, data.Length - iv.Length), iv);
                }
            }
            catch (Exception e)
            {
                throw new DataEncryptionServiceException("Error decrypting data", e);
            }
        }

        private Aes CreateAes()
        {
            // The key is made on first use; the folder is created first because WriteAllBytes does
            // not create it. Text encrypted under an earlier key file cannot be read with a new
            // one.
            if (!File.Exists(_keyPath))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(_keyPath));
                File.WriteAllBytes(_keyPath, RandomNumberGenerator.GetBytes(32));
            }
            var aes = Aes.Create();
            // The file must hold 16, 24 or 32 bytes, or the Key setter throws.
            aes.Key = File.ReadAllBytes(_keyPath);
            return aes;
        }
    }

    public class ConsoleMapService : IMapService
    {
        private readonly ConsoleDevice _device;

        public ConsoleMapService(ConsoleDevice device)
        {
            _device = device;
        }

        public void OpenNativeMap(string locationName, double latitude, double longitude)
        {
            // The invariant culture keeps a dot as the decimal sign, so 51.5 never prints as 51,5.
            _device.WriteLine(string.Format(CultureInfo.InvariantCulture, "[map] {0} at {1}, {2}", locationName, latitude, longitude));
        }
    }

    /// <summary>
    /// Reads the address book from contacts.json in the app folder: an array of
    /// { "name", "phone", "email" }. As on the phone, entries are merged by name, phones come
    /// first, and a name equal to its number or address is left blank.
    /// </summary>
    public class ConsoleContactService : IContactService
    {
        private readonly ConsoleDevice _device;

        public ConsoleContactService(ConsoleDevice device)
        {
            _device = device;
        }

        public ICollection<Contact> GetContactsEmails()
        {
            var contacts = new List<Contact>();
            // A missing file yields an empty address book rather than an error.
            var path = Path.Combine(_device.Home, "contacts.json");
            if (!File.Exists(path))
            {
                return contacts;
            }

            // Keying by name merges entries of the same name, and each name's list holds its
            // phones or addresses without repeats.
            var numbers = new Dictionary<string, List<string>>();
            var emails = new Dictionary<string, List<string>>();
            foreach (var entry in JArray.Parse(File.ReadAllText(path)))
            {
                // A missing name becomes the empty string, so all nameless entries merge under one
                // key; a missing phone or email is null and Add skips it.
                var name = (string)entry["name"] ?? string.Empty;
                Add(numbers, name, (string)entry["phone"]);
                Add(emails, name, (string)entry["email"]);
            }

            // Every phone contact is added before any email contact.
            foreach (var pair in numbers)
            {
                foreach (var number in pair.Value)
                {
                    // The name is compared with the number before standardizing, so name "0123"
                    // with phone "0123" gives an empty name, while "0123" with "012 3" keeps it.
                    contacts.Add(new Contact(pair.Key == number ? string.Empty : pair.Key, StringHelper.StandardizePhoneNumber(number), null));
                }
            }
            foreach (var pair in emails)
            {
                foreach (var email in pair.Value)
                {
                    contacts.Add(new Contact(pair.Key == email ? string.Empty : pair.Key, null, email));
                }
            }
            return contacts;
        }

        private static void Add(Dictionary<string, List<string>> dictionary, string name, string data)
        {
            // Blank values are skipped, so an entry with only an email adds nothing to the phone
            // numbers.
            if (string.IsNullOrWhiteSpace(data))
            {
                return;
            }
            if (!dictionary.TryGetValue(name, out var values))
            {
                dictionary[name] = values = new List<string>();
            }
            // The comparison is exact and case-sensitive, so two spellings differing only in case
            // are both kept.
            if (!values.Contains(data))
            {
                values.Add(data);
            }
        }
    }

    /// <summary>
    /// The device calendar is calendar.txt in the app folder, one event a line.
    /// </summary>
    public class ConsoleCalendarService : ICalendarService
    {
        private readonly ConsoleDevice _device;

        public ConsoleCalendarService(ConsoleDevice device)
        {
            _device = device;
        }

        public void AddEventToCalendar(DateTime date, string locationName, string address)
        {
            // The line holds the date to the minute with a 24-hour clock, then the location and
            // the address, separated by tabs.
            var line = string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm}\t{1}\t{2}", date, locationName, address);
            // AppendAllText creates the file when it is missing, but the app folder must already
            // exist.
            File.AppendAllText(Path.Combine(_device.Home, "calendar.txt"), line + Environment.NewLine);
            // Tabs become spaces for the console line only; the file keeps them.
            _device.WriteLine($"[calendar] added {line.Replace('\t', ' ')}");
        }
    }
}
