/*
 * Disposable slave proxy. GetRootRoute returns the raw HttpResponseMessage, which the caller must
 * dispose.
 */
using TelroTo.OnlineServiceProxy.Models.Slave.Recruitment;
using System;
using System.Net.Http;

namespace TelroTo.OnlineServiceProxy.Proxies
{
    public interface ISlaveProxy : IDisposable
    {
        void Recruit(RecruitmentRequest recruitmentRequest);

        HttpResponseMessage GetRootRoute();
    }
}
