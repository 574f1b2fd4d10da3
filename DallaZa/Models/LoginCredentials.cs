/*
 * Username and password for login, each marked required with its own validation error message.
 */
using System.ComponentModel.DataAnnotations;

namespace DallaZa.Models
{
	public class LoginCredentials
	{
		[Required(ErrorMessage = "Username is required")]
        public string? Username { get; set; }
        [Required(ErrorMessage = "Password is required")]
        public string? Password { get; set; }
    }
}
