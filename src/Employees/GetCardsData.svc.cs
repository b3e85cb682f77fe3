using System.ServiceModel.Activation;
using RequestInfo;
using ResponseInfo;

namespace AlmeLia.Employees
{
    public class GetCardsData : IGetCardsData
    {
    }
}
