/*
 * Defines the object the example form edits, plus its plan enum. Data-annotation attributes supply
 * the rules and labels: Name is required, Age must lie from 18 to 120, Display sets a label,
 * prompt or group, and DataType marks Password as a password.
 */
using System.ComponentModel.DataAnnotations;

namespace DataFormExample
{
    public enum MembershipPlan
    {
        Basic,
        Standard,
        Premium
    }

    /// <summary>The sample object the form edits: the DataForm makes one editor per property, by its type and attributes.</summary>
    public class Member
    {
        [Required]
        public string Name { get; set; } = string.Empty;

        [Range(18, 120)]
        public int Age { get; set; } = 30;

        [Display(Name = "Joined")]
        public DateTime JoinDate { get; set; } = new DateTime(2024, 1, 15);

        [Display(Prompt = "Plan")]
        public MembershipPlan Plan { get; set; } = MembershipPlan.Basic;

        [Display(GroupName = "Account")]
        public bool Newsletter { get; set; }

        [Display(GroupName = "Account")]
        [DataType(DataType.Password)]
        public string Password { get; set; } = string.Empty;

        /// <summary>
        /// A five-character password prints as five asterisks, and JoinDate uses the current
        /// culture's short date format 'd'.
        /// </summary>
        public override string ToString() =>
            $"Name={Name}, Age={Age}, Joined={JoinDate:d}, Plan={Plan}, Newsletter={Newsletter}, Password={new string('*', Password.Length)}";
    }
}
