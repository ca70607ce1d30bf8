/*
 * Holds a client's fire request, naming a target and stamping the moment of firing with XTime.Now.
 */
using ProtoBuf;
using System;


namespace Define
{

    [ProtoContract]
    public class ClientFire
    {
        /// <summary>
        /// 一般情况下就是目标怪物的ID
        /// </summary>
        [ProtoMember(1)]
        public int AimValue;

        /// <summary>
        /// 开火时客户端的时间，用于飞行时间服务器校验
        /// </summary>
        [ProtoMember(2)]
        public DateTime start;


        /// <summary>
        /// Leaves start at its default so a serializer can create an empty instance.
        /// </summary>
        public ClientFire()
        {

        }
        public ClientFire(int av)
        {
            this.AimValue = av;
            this.start = XTime.Now;
        }


    }

}
