namespace BriteRen.Common.Models
{
    /// <summary>
    /// The bag size asked for when a shoot is arranged.
    /// </summary>
    public class BagRequest
    {
        public int RequestedBag { get; }

        public BagRequest(int requestedBag)
        {
            RequestedBag = requestedBag;
        }
    }
}
