/*
 * Account contract: a stored login, token and account flag; Update methods that store a value and
 * raise the matching event; a cloud login check returning status and email; and a logout.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using LastVersionUA.ViewModels;
using Newtonsoft.Json;
using IxleNo;
using LastVersionUA.Services;
using System.Threading.Tasks;
using static LastVersionUA.Others.PatternChecker;
using Xamarin.Essentials;

namespace LastVersionUA.Account
{
    public interface IAccount
    {
        string Login { get; set; }
        string Token { get; set; }
        bool AccountStatus { get; set; }
        string UpdateLogin(string login);
        string UpdateToken(string token);
        void UpdateAccountStatus(bool status);
        Task<(Status status, string email)> LoginingAsync();
        void UnLogining();
        event Action<string> UpdateLoginAction;
        event Action<string> UpdateTokenAction;
        event Action<bool> UpdateAccountStatusAction;
    }
}
