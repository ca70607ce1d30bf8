// Stand-in for the game's data server: LOGIN (raw protobuf AllInfo) and CONTROL RENAME; the rest answers UNKNOW for now.
using System;
using System.Collections.Generic;
using System.Text;
using Define;
using Newtonsoft.Json;

namespace ServerStandIn
{
    public partial class GameServer
    {
        static readonly byte[] LoginPrefix = Encoding.ASCII.GetBytes("LOGIN=");

        // Body: "LOGIN=" and protobuf bytes (UploadData.Upload), or a form with one field whose value is the JSON
        // of Request{bys}. Answer: protobuf Response{Code, bys}.
        byte[] HandleData(byte[] body)
        {
            Response response;
            if (StartsWith(body, LoginPrefix))
            {
                response = DataLogin(body);
            }
            else
            {
                try
                {
                    KeyValuePair<string, string> field = ReadField(body);
                    switch (field.Key)
                    {
                        case "CONTROL":
                            response = Control(FromProtobuf<GameControl>(ReadRequest(field.Value)));
                            break;
                        case "PVE":
                            response = Pve(FromProtobuf<LevelControl>(ReadRequest(field.Value)));
                            break;
                        case "ACHIEVEMENT":
                            response = Achievement(FromProtobuf<GameControl>(ReadRequest(field.Value)));
                            break;
                        case "BUSINESS":
                            response = IsOlderBusiness(field.Value) ? OlderBusiness(JsonConvert.DeserializeObject<Business>(field.Value))
                                : Business(FromProtobuf<Business>(ReadRequest(field.Value)));
                            break;
                        case "WEAPON":
                            response = WeaponControlled(FromProtobuf<WeaponControl>(ReadRequest(field.Value)));
                            break;
                        case "BOXSYSTEM":
                            response = BoxSystem(FromProtobuf<BoxControl>(ReadRequest(field.Value)));
                            break;
                        case "ADDHONOR":
                            response = AddHonor(FromProtobuf<GameControl>(ReadRequest(field.Value)));
                            break;
                        default:
                            response = Answer(ResponseCode.GAMECONTROL_RESPONSE_UNKNOW);
                            break;
                    }
                }
                catch (Exception e) when (!(e is Refused))
                {
                    response = Answer(ResponseCode.GAMECONTROL_RESPONSE_DATAILLEGAL);
                }
            }
            return ToProtobuf(response);
        }

        Response DataLogin(byte[] body)
        {
            AllInfo sent;
            try
            {
                var bytes = new byte[body.Length - LoginPrefix.Length];
                Array.Copy(body, LoginPrefix.Length, bytes, 0, bytes.Length);
                sent = FromProtobuf<AllInfo>(bytes);
            }
            catch (Exception)
            {
                return Answer(ResponseCode.LOGIN_RESPONSE_UNKONW_ERROR);
            }
            AllInfo player;
            if (sent == null || string.IsNullOrEmpty(sent.OnlyCode) || !Players.TryGetValue(sent.OnlyCode, out player))
            {
                return Answer(ResponseCode.LOGIN_RESPONSE_ACCOUNT_ERROR);
            }
            player.OtherAttribute = sent.OtherAttribute;
            Response response = Answer(ResponseCode.LOGIN_RESPONSE_SUCCESS);
            response.bys = ToProtobuf(player);
            return response;
        }

        Response Control(GameControl control)
        {
            switch (control.state)
            {
                case ControlState.RENAME:
                    return Rename(control);
                case ControlState.SETTITLE:
                    return SetTitle(control);
                case ControlState.INIT_USER:
                    return InitUser(control);
                case ControlState.RANK:
                    return Rank(control);
                case ControlState.BUY_THINGS:
                    return BuyThings(control);
                case ControlState.FIGHTCONFIG:
                    return FightConfigure(control);
                case ControlState.HEROCONFIG:
                    return HeroConfigure(control);
                default:
                    return Answer(ResponseCode.GAMECONTROL_RESPONSE_UNKNOW);
            }
        }

        // winer is the user code, values[0] the UTF-8 name.
        Response Rename(GameControl control)
        {
            AllInfo player;
            if (string.IsNullOrEmpty(control.winer) || !Players.TryGetValue(control.winer, out player))
            {
                return Answer(ResponseCode.LOGIN_RESPONSE_ACCOUNT_UNLOGIN);
            }
            string name = string.Empty;
            if (control.values != null && control.values.Length > 0 && control.values[0] != null)
            {
                name = Encoding.UTF8.GetString(control.values[0]);
            }
            if (!NameIsLegal(name))
            {
                return Answer(ResponseCode.GAMECONTROL_RESPONSE_RENAME_ILLEGAL);
            }
            foreach (AllInfo other in Players.Values)
            {
                if (other != player && other.Name == name)
                {
                    return Answer(ResponseCode.GAMECONTROL_RESPONSE_RENAME_ILLEGAL);
                }
            }
            player.Name = name;
            return Answer(ResponseCode.GAMECONTROL_RESPONSE_RENAME);
        }

        // MakeNamePanel refuses a display length (Define.CutString.GetDisplayLenth) of 15 or more.
        static bool NameIsLegal(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                return false;
            }
            return (Encoding.UTF8.GetByteCount(name) + name.Length) / 2 < 15;
        }

        // The form value is JsonUtility's JSON of Request: bys as a list of numbers.
        static byte[] ReadRequest(string json)
        {
            Request request = JsonConvert.DeserializeObject<Request>(json);
            if (request == null || request.bys == null)
            {
                return new byte[0];
            }
            return request.bys;
        }

        static Response Answer(ResponseCode code)
        {
            var response = new Response();
            response.Code = code;
            return response;
        }

        static bool StartsWith(byte[] body, byte[] prefix)
        {
            if (body.Length < prefix.Length)
            {
                return false;
            }
            for (int i = 0; i < prefix.Length; i++)
            {
                if (body[i] != prefix[i])
                {
                    return false;
                }
            }
            return true;
        }
    }
}
