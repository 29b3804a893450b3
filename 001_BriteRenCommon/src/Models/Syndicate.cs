/*
 * Models a syndicate of guns. Its display name is its own Name when that is not blank, or
 * otherwise a name built from the members' first names. The built name is cached in
 * _memberSyndicateName after the first non-blank result, and it is not rebuilt when Guns change
 * later.
 */
using System.Collections.Generic;
using System.Linq;

namespace BriteRen.Common.Models
{
    public class Syndicate
    {
        private string _memberSyndicateName;
        public string Id { get; }
        public string Name { get; private set; }
        public string ChatUrl { get; }
        public ICollection<Gun> Guns { get; }

        public string SyndicateName
        {
            get
            {
                if(string.IsNullOrWhiteSpace(Name)) return BuildNameFromMembers();
                return Name;
            }
        }

        public Syndicate(string id, string name, string chatUrl, ICollection<Gun> guns)
        {
            Id = id;
            Name = name;
            ChatUrl = chatUrl;
            Guns = guns;
        }

        public void SetSyndicateName(string name)
        {
            Name = name;
        }

        private string BuildNameFromMembers()
        {
            if (!string.IsNullOrWhiteSpace(_memberSyndicateName))
            {
                return _memberSyndicateName;
                
            } 

            var index = 0;
            var syndicateName = string.Empty;
            var notLoggedInMemberCount = 0;
            var hasNotLoggedInMembers = false;

            while(index < Guns.Count)
            {
                var firstName = Guns.ToList()[index].FirstName;
                // Only the first four guns contribute. A gun without a first name is counted
                // instead of listed, index 4 is passed over, and the loop stops at index 5.
                if(index < 4)
                {
                    if (!string.IsNullOrWhiteSpace(firstName))
                    {
                        syndicateName += firstName;
                        if (index + 1 < 4 && index + 1 < Guns.Count)
                            syndicateName += ", ";

                    } else
                    {
                        hasNotLoggedInMembers = true;
                        notLoggedInMemberCount++;
                    }

                } else if(index > 4)
                {
                    break;
                }
                index++;
            }

            if(hasNotLoggedInMembers)
            {
                // Example: guns A, blank, C give "A, C" with index 3, so the total is 3 + 1 − 3 =
                // 1 and the name becomes "A, C +1". The suffix is added only when one of the first
                // four guns has no first name.
                var notLoggedInMemberTotal = Guns.Count + notLoggedInMemberCount - index;
                var notLoggedInMemberString = $" +{notLoggedInMemberTotal}";
                syndicateName = syndicateName.TrimEnd(',', ' ') + notLoggedInMemberString;
            }

            _memberSyndicateName = syndicateName;
            return _memberSyndicateName;
        }
    }
}
