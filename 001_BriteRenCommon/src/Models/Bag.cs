namespace BriteRen.Common.Models
{
    /// <summary>
    /// A shoot's requested bag size and, once recorded, what was actually shot.
    /// </summary>
    public class Bag
    {
        public int RequestedBag { get; private set; }
        public ActualBag ActualBag { get; set; }

        public Bag(int requestedBag, ActualBag actualBag)
        {
            RequestedBag = requestedBag;
            ActualBag = actualBag;
        }

        public void SetRequestedBag(int requestedBag)
        {
            RequestedBag = requestedBag;
        }
    }
}
