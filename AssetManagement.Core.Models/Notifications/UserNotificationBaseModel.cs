/*
 * Payload models for user notifications. Each class extends a shared base that carries the
 * recipient user, and adds the fields one notification needs, such as links, names, keys or wallet
 * details. The base constructor creates an empty UserModel, so a newly built model of any of these
 * types has a non-null User for callers to fill in. None of the classes has behaviour beyond that
 * constructor.
 */
using AssetManagement.Core.Models.Users;

namespace AssetManagement.Core.Models.Notifications
{
    public abstract class UserNotificationBaseModel
    {
        public UserModel User { get; set; }

        /// <summary>
        /// Runs before any derived constructor body, so derived types need no constructor of their
        /// own to get a usable User. Assigning User later replaces this empty instance.
        /// </summary>
        public UserNotificationBaseModel()
        {
            User = new UserModel();
        }
    }

    public class NotifyUserPasswordForgotModel : UserNotificationBaseModel
    {
        /// <summary>
        /// The token sits alongside both URL properties, but nothing here ties them together, so
        /// whoever fills the model must keep the token and the URLs consistent.
        /// </summary>
        public string ResetPasswordToken { get; set; }

        public string ResetPasswordUrlRaw { get; set; }

        public string ResetPasswordUrl { get; set; }

        public ForgotPasswordOrigin ForgotPasswordOrigin { get; set; }
    }

    public class NotifyUserPasswordChangeModel : UserNotificationBaseModel
    {
        public string ChangePasswordUrl { get; set; }
    }

    public class AdvisorClientAddedModel : UserNotificationBaseModel
    {
        public string RegisterUrl { get; set; }
        public string AdvisorName { get; set; }
    }

    public class ClientCompletedRegistrationModel : UserNotificationBaseModel
    {
        public string LoginUrl { get; set; }
        public string AdvisorName { get; set; }
        public string AdvisorEmail { get; set; }
    }

    public class AdvisorRegistrationCompleteModel : UserNotificationBaseModel
    {
        public string LoginUrl { get; set; }
    }

    public class AdvisorClientRegistrationCompleteModel : UserNotificationBaseModel
    {
        public string ClientName { get; set; }
    }

    public class ClientRegistrationCompleteModel : UserNotificationBaseModel
    {
        public string LoginUrl { get; set; }
    }

    public class InviteClientToRegisterWithAdvisorModel : UserNotificationBaseModel
    {
        public string AdvisorName { get; set; }
        public string AdvisorUniqueCode { get; set; }
        public string RegisterUrl { get; set; }
    }

    public class ReferAdvisorToRegisterModel : UserNotificationBaseModel
    {
        /// <summary>
        /// Unlike User, the referred advisor is a nested model that is not initialised, so it is
        /// null until set.
        /// </summary>
        public ReferAdvisorModel NewAdvisor { get; set; }
        public string ReferringAdvisorName { get; set; }
        public string RegisterUrl { get; set; }
    }

    public class NotifyAdvisorCoSignTransactionModel : UserNotificationBaseModel
    {
        public string CoSignTransactionUrl { get; set; }
        public string ClientName { get; set; }
    }

    public class NotifyClientCoSignTransactionModel : UserNotificationBaseModel
    {
        public string CoSignTransactionUrl { get; set; }
        public string AdvisorName { get; set; }
    }

    public class ConfirmEmailModel : UserNotificationBaseModel
    {
        /// <summary>
        /// The PIN is held as a string, so any leading zeros are kept as given.
        /// </summary>
        public string TwoFactorPin { get; set; }

        public string Url { get; set; }
    }

    public class ConfirmAdvisorFeesReceivingAddressEmailModel : UserNotificationBaseModel
    {
        public string ConfirmAdvisorFeesAddressUrl { get; set; }

        public string AdvisorFeesReceivingAddress { get; set; }
    }

    public class NotifyUserLoginModel : UserNotificationBaseModel
    {
        /// <summary>
        /// Nullable, so a model can be built with no login time, and anything formatting it must
        /// handle null.
        /// </summary>
        public DateTime? LoginTime { get; set; }
    }

    public class NotifyAdvisorCoSignWalletMigrationForLostClientKeyModel : UserNotificationBaseModel
    {
        public string ClientName { get; set; }
    }

    public class ClientNotifiedOfAdvisorLostKeyModel : UserNotificationBaseModel
    {
        public string AdvisorName { get; set; }
    }

    public class NotifyClientWalletCreatedModel : UserNotificationBaseModel
    {
        /// <summary>
        /// Left null by default, unlike User, which the base constructor allocates.
        /// </summary>
        public Wallet.WalletModel Wallet { get; set; }
    }

    public class SendBackupWalletDetailsModel : UserNotificationBaseModel
    {
        public Wallet.WalletModel Wallet { get; set; }
        public string XpubPrefix { get; set; }
    }

    public class NotifyClientFeeChangedModel : UserNotificationBaseModel
    {
        /// <summary>
        /// Held as a decimal; this model does not fix the unit or scale of the rate.
        /// </summary>
        public decimal FeeRate { get; set; }
    }

    public class CreateElectrumWalletInstructionsModel : UserNotificationBaseModel
    {
        public Wallet.WalletModel Wallet { get; set; }
        public string XpubPrefix { get; set; }
    }

    public class NotifyAdvisorOfClientLostKeyModel : UserNotificationBaseModel
    {
        public string ClientName { get; set; }
    }
}
