/*
 * Maps an explorer status response: ExplorerStatusModel holds backend, sync heights, network,
 * codes and version, and nests bitcoinStatus, which in turn nests capability flags. Each member
 * has an explicit JsonPropertyName, so the camelCase keys bind regardless of the serializer's
 * naming policy or case sensitivity. Nothing here computes or checks sync state; isSynched and
 * isFullySynched are taken as reported.
 */
using System.Text.Json.Serialization;

namespace AssetManagement.Core.Models.HealthCheck
{
    public class BitcoinStatus
    {
        /// <summary>
        /// On value types default! only yields 0 or false; reference members such as capabilities
        /// stay null when their key is absent.
        /// </summary>
        [JsonPropertyName("blocks")]
        public int blocks { get; set; } = default!;

        [JsonPropertyName("headers")]
        public int headers { get; set; } = default!;

        [JsonPropertyName("verificationProgress")]
        public double verificationProgress { get; set; } = default!;

        [JsonPropertyName("isSynched")]
        public bool isSynched { get; set; } = default!;

        [JsonPropertyName("incrementalRelayFee")]
        public double incrementalRelayFee { get; set; } = default!;

        [JsonPropertyName("minRelayTxFee")]
        public double minRelayTxFee { get; set; } = default!;

        /// <summary>
        /// Typed object, so System.Text.Json fills it with JsonElement values that callers must
        /// inspect themselves.
        /// </summary>
        [JsonPropertyName("externalAddresses")]
        public List<object> externalAddresses { get; set; } = default!;

        [JsonPropertyName("capabilities")]
        public Capabilities capabilities { get; set; } = default!;
    }

    public class Capabilities
    {
        [JsonPropertyName("canScanTxoutSet")]
        public bool canScanTxoutSet { get; set; } = default!;

        [JsonPropertyName("canSupportSegwit")]
        public bool canSupportSegwit { get; set; } = default!;

        [JsonPropertyName("canSupportTaproot")]
        public bool canSupportTaproot { get; set; } = default!;

        [JsonPropertyName("canSupportTransactionCheck")]
        public bool canSupportTransactionCheck { get; set; } = default!;
    }

    public class ExplorerStatusModel
    {
        [JsonPropertyName("bitcoinStatus")]
        public BitcoinStatus bitcoinStatus { get; set; } = default!;

        [JsonPropertyName("backend")]
        public string backend { get; set; } = default!;

        [JsonPropertyName("repositoryPingTime")]
        public double repositoryPingTime { get; set; } = default!;

        [JsonPropertyName("isFullySynched")]
        public bool isFullySynched { get; set; } = default!;

        /// <summary>
        /// chainHeight and syncHeight are separate reported values; any gap between them is left to
        /// callers.
        /// </summary>
        [JsonPropertyName("chainHeight")]
        public int chainHeight { get; set; } = default!;

        [JsonPropertyName("syncHeight")]
        public int syncHeight { get; set; } = default!;

        [JsonPropertyName("instanceName")]
        public string instanceName { get; set; } = default!;

        [JsonPropertyName("networkType")]
        public string networkType { get; set; } = default!;

        [JsonPropertyName("cryptoCode")]
        public string cryptoCode { get; set; } = default!;

        [JsonPropertyName("supportedCryptoCodes")]
        public List<string> supportedCryptoCodes { get; set; } = default!;

        [JsonPropertyName("version")]
        public string version { get; set; } = default!;
    }


}
