using Newtonsoft.Json;

namespace BriteRen.Common.Models
{
    /// <summary>
    /// A kind of bird or game, with the count shot where it is part of a bag. Two quarries with
    /// the same Id are equal, whatever their counts.
    /// </summary>
    public class Quarry
    {
        public string Id { get; }
        public string Name { get; }
        public int ActualCount { get; }

        public Quarry(string id, string name) : this(id, name, 0)
        {
        }

        [JsonConstructor]
        public Quarry(string id, string name, int actualCount)
        {
            Id = id;
            Name = name;
            ActualCount = actualCount;
        }

        public override bool Equals(object obj)
        {
            return obj is Quarry other && other.Id == Id;
        }

        public override int GetHashCode()
        {
            return Id?.GetHashCode() ?? 0;
        }
    }
}
