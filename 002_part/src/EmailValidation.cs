using System.Text.RegularExpressions;
using UnityEngine;

public class EmailValidation : MonoBehaviour
{
    /// <summary>
    /// True for one address of the form name@domain.tld, without spaces.
    /// </summary>
    public bool IsValidEmail(string email)
    {
        return email != null && Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
    }
}
