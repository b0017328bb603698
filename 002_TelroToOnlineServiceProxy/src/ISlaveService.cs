/*
 * Slave-side calls: send a recruitment request, or request the root.
 */
using TelroTo.Business.Model.Recruitment;

namespace TelroTo.OnlineServiceProxy
{
    public interface ISlaveService
    {
        void Recruit(RecruitmentRequest recruitmentRequest);

        void GetRoot();
    }
}
