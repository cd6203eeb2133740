/*
 * Checks that an operation response and event data keep their code, return code, debug message and
 * both parameters through a JSON round trip with Serializer. Also checks that every
 * ProcessResponse overload of an event builds the same data.
 */
using System;
using System.Linq;
using Sellerix.Protocol.Http.Events;
using Sellerix.Protocol.Http.RequestAndResponse;
using Sellerix.Protocol.RequestAndResponse;
using Xunit;

namespace Sellerix.Protocol.Http.Tests
{
    public class WireTests
    {
        /// <summary>
        /// Its Code is 8, from TestCode.LevelUp.
        /// </summary>
        private class LevelUpEvent : BaseHttpEvent<LoginResponse, TestCode, PlayerDTO>
        {
            protected override TestCode EventCode => TestCode.LevelUp;
        }

        /// <summary>
        /// A response type other than the event's LoginResponse, used to make ProcessResponse fail.
        /// </summary>
        private class OtherResponse : BaseHttpResponse
        {
        }

        [Fact]
        public void CustomHttpOperationResponse_SurvivesRoundTrip()
        {
            var response = new CustomHttpOperationResponse(7, new LoginResponse { Token = "t" }, new PlayerDTO { Level = 3 })
            {
                // Set after construction, so the round trip must carry the changed values too.
                ReturnCode = 5,
                DebugMessage = "why"
            };

            var read = Serializer.Deserialize<CustomHttpOperationResponse>(Serializer.Serialize(response));

            Assert.Equal(7, read.OperationCode);
            Assert.Equal(5, read.ReturnCode);
            Assert.Equal("why", read.DebugMessage);
            // The response sits at key 1 and the changed DTO at key 0, and that key order survives
            // the round trip.
            Assert.Equal(new byte[] { 1, 0 }, read.Parameters.Keys);
            Assert.Equal("t", read.GetResponseFromParameters<LoginResponse>().Token);
            Assert.Equal(3, read.GetChangedFromParameters<PlayerDTO>().Level);
        }

#pragma warning disable CS0618 // the obsolete overloads are part of the surface
        [Fact]
        public void ProcessResponse_GivesEventDataWithCodeAndBothParameters()
        {
            var levelUp = new LevelUpEvent();
            var response = new LoginResponse { Token = "t" };
            var changed = new PlayerDTO { Level = 3 };

            // The generic, untyped and base-response overloads must give equal data; the last two
            // return a wider type and are cast.
            IHttpOperation[] made =
            {
                levelUp.ProcessResponse<CustomHttpEventData>(response, changed),
                (CustomHttpEventData)levelUp.ProcessResponse(response, changed),
                (CustomHttpEventData)levelUp.ProcessResponse((IBaseResponse)response, changed)
            };

            foreach (IHttpOperation eventData in made)
            {
                var read = Serializer.Deserialize<CustomHttpEventData>(Serializer.Serialize(eventData));
                Assert.Equal(8, read.Code);
                Assert.Equal(new byte[] { 1, 0 }, read.Parameters.Keys.ToArray());
                Assert.Equal("t", read.GetResponseFromParameters<LoginResponse>().Token);
                Assert.Equal(3, read.GetChangedFromParameters<PlayerDTO>().Level);
            }

            // A response that is not LoginResponse makes ProcessResponse throw
            // InvalidCastException.
            Assert.Throws<InvalidCastException>(() => levelUp.ProcessResponse<CustomHttpEventData>(new OtherResponse(), changed));
        }
#pragma warning restore CS0618
    }
}
