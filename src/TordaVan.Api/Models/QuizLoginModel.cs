/*
 * One quiz user record with contact details, password, profile picture, state, device type and
 * token. isActive and isAdmin are int flags rather than bools.
 */
namespace TordaVan.Api.Models
{
    public class QuizLoginModel
    {
        public int Id { get; set; }
        public string emailid { get; set; }
        public string mobileno { get; set; }
        public string Password { get; set; }
        public string UserName { get; set; }
        public string profilepic { get; set; }
        public string state { get; set; }
        public string devicetype { get; set; }
        public string token { get; set; }
        public int isActive { get; set; }
        public int isAdmin { get; set; }
    }
}
