<?xml version="1.0" encoding="utf-8"?>
<!-- eReferral (openEHR r:Referral_document) as HTML: the layout of February 2016. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
    xmlns:r="http://schemas.oceanehr.com/templates" xmlns:oe="http://schemas.openehr.org/v1" exclude-result-prefixes="r oe">
  <xsl:include href="NapotnicaSkupno.xsl"/>
  <xsl:template match="/">
    <html>
      <head>
        <style>body { font-family: sans-serif; } h2 { border-bottom: 2px solid #345; } h3 { margin: 8px 0 2px; color: #345; } th { text-align: left; width: 35%; font-weight: normal; color: #555; }</style>
      </head>
      <body>
        <h2>eNapotnica</h2>
        <table>
          <xsl:apply-templates select="r:Referral_document" mode="podatki"/>
        </table>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
