// Stand-in for the game's login server: LOGIN, REGISTER, BIND and ACTIVE, answered as UserMsgSendAndReceive reads them.
using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;

namespace ServerStandIn
{
    public partial class GameServer
    {
        // Body: a form with one field whose value is the JSON of UserLandMessage. Answer: the JSON of ConfirmedUserMsg.
        byte[] HandleLogin(byte[] body)
        {
            ConfirmedUserMsg reply;
            try
            {
                KeyValuePair<string, string> field = ReadField(body);
                UserLandMessage message = JsonConvert.DeserializeObject<UserLandMessage>(field.Value);
                if (message == null)
                {
                    reply = Failure("ERROR");
                }
                else
                {
                    switch (field.Key)
                    {
                        case "LOGIN":
                            reply = Login(message);
                            break;
                        case "REGISTER":
                            reply = Register(message);
                            break;
                        case "BIND":
                            reply = Bind(message);
                            break;
                        case "ACTIVE":
                            reply = Activate(message);
                            break;
                        default:
                            reply = Failure("ERROR");
                            break;
                    }
                }
            }
            catch (Exception)
            {
                reply = Failure("ERROR");
            }
            // LandBackHandle opens the activation panel for any answer holding "yet"; an account named,
            // say, "yeti" must not do that, so the letters are written as a JSON escape.
            string json = JsonConvert.SerializeObject(reply).Replace("yet", "\\u0079et");
            return Encoding.UTF8.GetBytes(json);
        }

        ConfirmedUserMsg Login(UserLandMessage message)
        {
            Account account;
            if (string.IsNullOrEmpty(message.Account) || !Accounts.TryGetValue(message.Account, out account))
            {
                return Failure("UNKNOWNACCOUNT");
            }
            if (account.Password != message.Password)
            {
                return Failure("UNKNOWNPASSWORD");
            }
            return Success(account, account.UserCode);
        }

        // The answer carries no user code; the user code reaches the client when it logs in. An account made on
        // the register page (it sends the device id) awaits its activation code (IsBan "-1": RegBackHandle opens
        // the activation panel); a guest's (quick start sends none) is active at once (IsBan "0").
        ConfirmedUserMsg Register(UserLandMessage message)
        {
            if (string.IsNullOrEmpty(message.Account) || string.IsNullOrEmpty(message.Password))
            {
                return Failure("ERROR");
            }
            if (Accounts.ContainsKey(message.Account))
            {
                return Failure("REGISTERHAS");
            }
            var account = new Account();
            account.Name = message.Account;
            account.Password = message.Password;
            account.UserCode = Guid.NewGuid().ToString("N");
            account.IsBan = string.IsNullOrEmpty(message.OnlyCode) ? "0" : "-1";
            Accounts.Add(account.Name, account);
            Players.Add(account.UserCode, NewPlayer.Create(account.UserCode, nextPlayerId++));
            return Success(account, string.Empty);
        }

        // Account/Password are the guest's; OnlyCode is the new account name and ServerID the new password.
        ConfirmedUserMsg Bind(UserLandMessage message)
        {
            Account guest;
            if (string.IsNullOrEmpty(message.Account) || !Accounts.TryGetValue(message.Account, out guest))
            {
                return Failure("UNKNOWNACCOUNT");
            }
            if (guest.Password != message.Password)
            {
                return Failure("UNKNOWNPASSWORD");
            }
            string name = message.OnlyCode;
            string password = message.ServerID;
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(password))
            {
                return Failure("ERROR");
            }
            if (name != guest.Name && Accounts.ContainsKey(name))
            {
                return Failure("REGISTERHAS");
            }
            Accounts.Remove(guest.Name);
            guest.Name = name;
            guest.Password = password;
            Accounts.Add(guest.Name, guest);
            return Success(guest, guest.UserCode);
        }

        // Account is the selected account, Password the code typed in ActiveAccountPanel.
        ConfirmedUserMsg Activate(UserLandMessage message)
        {
            Account account;
            if (string.IsNullOrEmpty(message.Account) || !Accounts.TryGetValue(message.Account, out account))
            {
                return Failure("UNKNOWNACCOUNT");
            }
            if (string.IsNullOrEmpty(message.Password))
            {
                return Failure("ERROR");
            }
            account.Active = true;
            account.ActiveCode = message.Password;
            account.IsBan = "0";
            return Success(account, account.UserCode);
        }

        static ConfirmedUserMsg Success(Account account, string userCode)
        {
            var user = new UserLandMessage();
            user.Account = account.Name;
            user.Password = account.Password;
            user.OnlyCode = userCode;
            user.IsBan = account.IsBan;
            var reply = new ConfirmedUserMsg();
            reply.stateCode = "SUCCESS";
            reply.value = JsonConvert.SerializeObject(user);
            return reply;
        }

        static ConfirmedUserMsg Failure(string stateCode)
        {
            var reply = new ConfirmedUserMsg();
            reply.stateCode = stateCode;
            reply.value = string.Empty;
            return reply;
        }
    }
}
