/*
 * Holds one message setting, LockPrp, which stays null until assigned.
 */
namespace SOLRELIO.GalreVik.Mobile.Common.Models
{
    public class MessagesConfig
    {
        public string LockPrp { get; set; }
    }
}
