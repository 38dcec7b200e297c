/*
 * Dashboard data for an advisor's view of clients: the top holders by bitcoin balance, three dated
 * client lists, and counts of live and pending clients.
 */
using System;
using System.Collections.Generic;

namespace AssetManagement.Core.Models.Users
{
    public class AdvisorClientInfoDashboardModel
    {
        public List<ClientBalanceDashboardModel> TopHolders { get; set; }
        public List<ClientDateDashboardModel> NewLiveClients { get; set; }
        public List<ClientDateDashboardModel> NewPendingClients { get; set; }
        public List<ClientDateDashboardModel> DepartedClients { get; set; }
        public int LiveClientCount { get; set; }
        public int PendingClientCount { get; set; }
        /// <summary>
        /// All four lists start empty, so callers can add items or enumerate them without null
        /// checks. The two counts start at zero.
        /// </summary>
        public AdvisorClientInfoDashboardModel()
        {
            TopHolders = new List<ClientBalanceDashboardModel>();
            NewLiveClients = new List<ClientDateDashboardModel>();
            NewPendingClients = new List<ClientDateDashboardModel>();
            DepartedClients = new List<ClientDateDashboardModel>();
        }
    }

    public class ClientDateDashboardModel
    {
        public int ClientPublicId { get; set; }
        public string ClientName { get; set; }
        /// <summary>
        /// The same type is used for new live, new pending and departed clients, so what DateValue
        /// means depends on which list holds the item.
        /// </summary>
        public DateTime DateValue { get; set; }
    }

    public class ClientBalanceDashboardModel
    {
        public int ClientPublicId { get; set; }
        public string ClientName { get; set; }
        public decimal ClientBalanceBitcoin { get; set; }
    }
}
