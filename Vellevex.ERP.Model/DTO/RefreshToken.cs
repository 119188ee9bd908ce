/*
 * Refresh token for a user, with its expiry, revocation and replacement data.
 */
using System;
using System.Text.Json.Serialization;

namespace Vellevex.ERP.Model.DTO
{
    public class RefreshToken
    {
        /// <summary>
        /// Marked as the data annotations key; JsonIgnore keeps Id out of JSON.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Key] [JsonIgnore] public int Id { get; set; }
        public int UserId { get; set; }
        public string Token { get; set; }
        public DateTime Expires { get; set; }
        /// <summary>
        /// Compares against UtcNow while ignoring DateTimeKind, so Expires must hold UTC. At
        /// exactly Expires the token already counts as expired.
        /// </summary>
        public bool IsExpired => DateTime.UtcNow >= Expires;
        public DateTime Created { get; set; }
        public string CreatedByIp { get; set; }
        public DateTime? Revoked { get; set; }
        public string RevokedByIp { get; set; }
        public string ReplacedByToken { get; set; }
        /// <summary>
        /// True only while Revoked is unset and IsExpired is false.
        /// </summary>
        public bool IsActive => !Revoked.HasValue && !IsExpired;
    }
}
