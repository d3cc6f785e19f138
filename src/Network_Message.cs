/*
 * Holds a result code and a result, with message ID -1 and type None by default.
 */
using System;

public class Network_Message
{
    public ResultCode ResultCode;
    public Network_Result Result;
    public int MessageID = -1;
    public Network_Message_Type Type = Network_Message_Type.None;
}
