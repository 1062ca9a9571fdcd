/*
 * Sign-up data for a quiz user: name, mobile, email, password, device token and type, profile
 * picture and state. It has no id field.
 */
namespace TordaVan.Api.Models
{
    public class QuizUserRegistrationModel
    {
        public string UserName { get; set; }
        public string mobileno { get; set; }
        public string emailid { get; set; }
        public string Password { get; set; }
        public string token { get; set; }
        public string devicetype { get; set; }
        public string ProfilePic { get; set; }
        public string state { get; set; }
    }
}
